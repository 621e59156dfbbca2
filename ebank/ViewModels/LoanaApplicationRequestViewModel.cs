/*
 * Drives the screen where a customer finishes a loan application that was already created: Init
 * takes the created application, loads the customer's periodicity and the disbursement payment
 * modes, sets the term and quota range rules, and may offer to consolidate existing loans into the
 * new one. The user enters a term or a periodic quota, a payment mode and, for some modes, a
 * banking account, each checked through ValidatableObject rules. The toolbar command picks a
 * branch from ToolbarButtonName: with "Analizar" it sends the application for credit rule
 * evaluation, and otherwise it saves the payment mode and opens the confirmation modal with the
 * whole screen state. Loan refund and banking account choices come back from their modals through
 * one-shot MessagingCenter subscriptions. Every server call shares the inherited IsBusy flag, so a
 * call started while another is running returns at once without doing anything.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Helpers.Validations;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ebank.ViewModels {
    /// <summary>
    /// The generic argument of BaseViewModel is the type passed to Init(parameter), which is where
    /// the screen gets its loan application, availability and loan type data.
    /// </summary>
    public class LoanaApplicationRequestViewModel : BaseViewModel<CreateLoanApplicationAppResponse> {
        /// <summary>
        /// Every server request in this view model goes through this service: payment modes,
        /// banking accounts, periodicity, refund update, term calculation, credit rule evaluation
        /// and saving the payment mode.
        /// </summary>
        private readonly IApiDataService _ApiDataService;

        /// <summary>
        /// The placeholders are assigned to the backing fields, not to the properties, because the
        /// PaymentModeSelected and BankingAccountSelected setters write into _PaymentModeSelectedID
        /// and SelectedBankingAccountID, which exist only after AddValidations runs at the end of
        /// the constructor.
        /// </summary>
        public LoanaApplicationRequestViewModel(
            INavService navService,
            IApiDataService apiDataService,
            IAnalyticsService analyticsService,
            IUserDialogs dialogs,
            IPathService dbPathService,
            AppData data) : base(navService, analyticsService, dialogs, dbPathService, data) {
            _ApiDataService = apiDataService;

            // Empty model objects give the bindings non-null targets until Init replaces them with
            // the objects from the created application.
            _LoanApplication = new LoanApplicationItem();
            _LoanApplicationAdditionalInfo = new LoanApplicationAdditionalInfo();
            _DefAvailability = new DefAvailabilityInfo();
            _LoanTypeOnlineServiceDefinition = new LoanTypeOnlineServiceDefinition();

            _AutomaticLoanRefund = new List<LoanPaymentInformationItem>();
            _LoanAvaiableForRefund = new List<LoanPaymentInformationItem>();
            // Evaluation replaces this list with the server's rule results, and the confirmation
            // data passes it on.
            _LoanApplicationCreditRuleEvaluationList = new List<LoanApplicationCreditRuleEvaluation>();
            ValidateAmountCommand = new Command(async () => await ValidateAmountCommandAction());
            LoanRefundSelectionCommand = new Command(async () => await LoanRefundSelectionCommandAction());

            ValidateSelectedPaymentModeCommand = new Command(async () => await ValidateSelectedPaymentModeCommandAction());
            _PaymentModeList = new List<PaymentModeItem>();
            // ToolbarCommandAction compares against this exact text, so "Analizar" selects the
            // credit evaluation branch.
            ToolbarButtonName = "Analizar";
            // An item with id 0 stands for "no payment mode chosen"; LoadPaymentModes puts the
            // same kind of placeholder at the top of the list.
            _PaymentModeSelected = new PaymentModeItem {
                DATA_PaymentMode_Id = 0,
                PaymentMode_Name = "SELECCIONE FORMA DE PAGO"
            };
            // Account id 0 is turned into a null SelectedBankingAccountID by the
            // BankingAccountSelected setter, so this placeholder counts as no account.
            _BankingAccountSelected = new BankingAccountItem {
                PERS_BankingAccount_ID = 0,
                BankingAccount_CustomerDisplayAccount = "SELECCIONE CUENTA BANCARIA"
            };

            ToolbarCommand = new Command(async () => await ToolbarCommandAction());

            // Term and Quota start without rules; Init adds their range rules only when the
            // application comes with availability data.
            _Term = new ValidatableObject<decimal>();
            _Quota = new ValidatableObject<decimal>();
            // False means the user types the term; Init sets it to true for loan types that show
            // only the monthly payment section, and then evaluation works the term out from Quota.
            TermOrQuota = false;
            IsBankingAccountSectionVisible = false;
            BankingAccountSelectionCommand = new Command(async () => await BankingAccountSelectionCommandAction());
            ValidateTermCommand = new Command(async () => await ValidateTermCommandAction());
            ValidateQuotaCommand = new Command(async () => await ValidateQuotaCommandAction());
            IsQuotaSectionVisible = true;
            IsLoanOperationRefundAvailable = true;
            // This has to stay last: it creates _Amount and both selection validators, which the
            // property setters and commands rely on.
            AddValidations();
        }

        #region Validations

        private LoanApplicationItem _LoanApplication;

        public LoanApplicationItem LoanApplication {
            get { return _LoanApplication; }
            set {
                _LoanApplication = value;
                OnPropertyChanged();
            }
        }

        private LoanApplicationAdditionalInfo _LoanApplicationAdditionalInfo;

        public LoanApplicationAdditionalInfo LoanApplicationAdditionalInfo {
            get { return _LoanApplicationAdditionalInfo; }
            set {
                _LoanApplicationAdditionalInfo = value;
                OnPropertyChanged();
            }
        }

        private DefAvailabilityInfo _DefAvailability;

        public DefAvailabilityInfo DefAvailability {
            get { return _DefAvailability; }
            set {
                _DefAvailability = value;
                OnPropertyChanged();
            }
        }

        private LoanTypeOnlineServiceDefinition _LoanTypeOnlineServiceDefinition;

        public LoanTypeOnlineServiceDefinition LoanTypeOnlineServiceDefinition {
            get { return _LoanTypeOnlineServiceDefinition; }
            set {
                _LoanTypeOnlineServiceDefinition = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Loans the customer chose to pay off with this application; the sum of their
        /// LoanPayment_TotalAmount goes into LoansPaymentAmount at evaluation.
        /// </summary>
        private List<LoanPaymentInformationItem> _AutomaticLoanRefund;

        public List<LoanPaymentInformationItem> AutomaticLoanRefund {
            get { return _AutomaticLoanRefund; }
            set {
                _AutomaticLoanRefund = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Candidate loans for consolidation; their IsChecked flags record which ones are selected
        /// and are what UpdateLoanaRefundSelection sends.
        /// </summary>
        private List<LoanPaymentInformationItem> _LoanAvaiableForRefund;

        public List<LoanPaymentInformationItem> LoanAvaiableForRefund {
            get { return _LoanAvaiableForRefund; }
            set {
                _LoanAvaiableForRefund = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// After evaluation this holds the rules the server reports for the application; an empty
        /// list is taken as every requirement met.
        /// </summary>
        private List<LoanApplicationCreditRuleEvaluation> _LoanApplicationCreditRuleEvaluationList;

        public List<LoanApplicationCreditRuleEvaluation> LoanApplicationCreditRuleEvaluationList {
            get { return _LoanApplicationCreditRuleEvaluationList; }
            set {
                _LoanApplicationCreditRuleEvaluationList = value;
                OnPropertyChanged();
            }
        }

        private List<PaymentModeItem> _PaymentModeList;

        /// <summary>
        /// The list is replaced with a new instance rather than changed in place, so the binding
        /// gets a property change with the final contents.
        /// </summary>
        public List<PaymentModeItem> PaymentModeList {
            get { return _PaymentModeList; }
            set {
                _PaymentModeList = value;
                OnPropertyChanged();
            }
        }

        private ValidatableObject<decimal> _Amount;

        /// <summary>
        /// The net amount requested; AddValidations limits it to 0 through 999999999.
        /// </summary>
        public ValidatableObject<decimal> Amount {
            get { return _Amount; }
            set {
                _Amount = value;
                OnPropertyChanged();
            }
        }


        private ValidatableObject<decimal> _Quota;

        /// <summary>
        /// Payment per period. When TermOrQuota is true it is the input for the term calculation;
        /// after a successful evaluation it is overwritten with the server's
        /// LoanApplication_LoanPaymentPeriodicity.
        /// </summary>
        public ValidatableObject<decimal> Quota {
            get { return _Quota; }
            set {
                _Quota = value;
                OnPropertyChanged();
            }
        }

        private List<BankingAccountItem> _BankingAccounts;

        public List<BankingAccountItem> BankingAccounts {
            get { return _BankingAccounts; }
            set {
                _BankingAccounts = value;
                OnPropertyChanged();
            }
        }

        private ValidatableObject<decimal> _Term;

        /// <summary>
        /// Number of periods in the customer's periodicity; Init sets it to the maximum term and
        /// limits it to the range from a quarter of the monthly factor up to that maximum.
        /// </summary>
        public ValidatableObject<decimal> Term {
            get { return _Term; }
            set {
                _Term = value;
                OnPropertyChanged();
            }
        }

        private bool _IsQuotaSectionVisible;

        /// <summary>
        /// Init turns this off when the loan type says the operation is cancelled at its due date.
        /// </summary>
        public bool IsQuotaSectionVisible {
            get { return _IsQuotaSectionVisible; }
            set {
                _IsQuotaSectionVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _IsLoanOperationRefundAvailable;

        public bool IsLoanOperationRefundAvailable {
            get { return _IsLoanOperationRefundAvailable; }
            set {
                _IsLoanOperationRefundAvailable = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set only when the periodicity request succeeds; Init uses its monthly factor for the
        /// minimum term, and a null value gives a minimum of 0.
        /// </summary>
        public CustomerPeriodicityAppResponse CustomerPeriodicity { get; set; }
        private string _ToolbarButtonName;

        public string ToolbarButtonName {
            get { return _ToolbarButtonName; }
            set {
                _ToolbarButtonName = value;
                OnPropertyChanged();
            }
        }

        private bool _IsBankingAccountSectionVisible;

        public bool IsBankingAccountSectionVisible {
            get { return _IsBankingAccountSectionVisible; }
            set {
                _IsBankingAccountSectionVisible = value;
                OnPropertyChanged();
            }
        }

        private ValidatableObject<int> _PaymentModeSelectedID;

        /// <summary>
        /// Mirrors the id of PaymentModeSelected so a validation rule can check it; the placeholder
        /// gives 0.
        /// </summary>
        public ValidatableObject<int> PaymentModeSelectedID {
            get { return _PaymentModeSelectedID; }
            set {
                _PaymentModeSelectedID = value;
                OnPropertyChanged();
            }
        }

        private PaymentModeItem _PaymentModeSelected;

        /// <summary>
        /// Choosing a mode copies its id into the validated value, clears any chosen account back
        /// to the placeholder, and shows the account section only for short names "TRF" and "TTR".
        /// A null value skips all of this and only raises the change.
        /// </summary>
        public PaymentModeItem PaymentModeSelected {
            get { return _PaymentModeSelected; }
            set {
                _PaymentModeSelected = value;
                if (value != null) {
                    _PaymentModeSelectedID.Value = value.DATA_PaymentMode_Id.Value;
                    // The account is reset on every mode change, so an account picked for one mode
                    // is never carried to another, for example from a SINPE mode whose list was
                    // filtered to certified accounts.
                    BankingAccountSelected = new BankingAccountItem {
                        PERS_BankingAccount_ID = 0,
                        BankingAccount_CustomerDisplayAccount = "SELECCIONE CUENTA BANCARIA"
                    };
                    switch (value.PaymentMode_ShortName) {
                        case "TRF":
                            IsBankingAccountSectionVisible = true;
                            break;
                        case "TTR":
                            IsBankingAccountSectionVisible = true;
                            break;
                        default:
                            IsBankingAccountSectionVisible = false;
                            break;
                    }
                }

                OnPropertyChanged();
            }
        }

        private BankingAccountItem _BankingAccountSelected;

        /// <summary>
        /// An account with id 0 (the placeholder) or a null id stores null in
        /// SelectedBankingAccountID, so the required-account rule sees no value; a null item leaves
        /// the stored id unchanged.
        /// </summary>
        public BankingAccountItem BankingAccountSelected {
            get { return _BankingAccountSelected; }
            set {
                _BankingAccountSelected = value;
                if (_BankingAccountSelected != null) {
                    if (_BankingAccountSelected.PERS_BankingAccount_ID != 0) {
                        SelectedBankingAccountID.Value = _BankingAccountSelected.PERS_BankingAccount_ID;
                    }
                    else {
                        SelectedBankingAccountID.Value = null;
                    }
                }

                OnPropertyChanged();
            }
        }

        private ValidatableObject<long?> _SelectedBankingAccountID;

        public ValidatableObject<long?> SelectedBankingAccountID {
            get { return _SelectedBankingAccountID; }
            set {
                _SelectedBankingAccountID = value;
                OnPropertyChanged();
            }
        }

        private bool _TermOrQuota;

        /// <summary>
        /// Decides whether evaluation first asks the server to calculate the term from Quota.
        /// </summary>
        public bool TermOrQuota {
            get { return _TermOrQuota; }
            set {
                _TermOrQuota = value;
                OnPropertyChanged();
            }
        }

        private string _TermPeriodicityLabel;

        public string TermPeriodicityLabel {
            // The stored value is only the periodicity name; the getter adds "Digitar Plazo " in
            // front of it, so before LoadPeriodicity the label is just that prefix.
            get => "Digitar Plazo " + _TermPeriodicityLabel;
            set {
                _TermPeriodicityLabel = value;
                OnPropertyChanged();
            }
        }

        public Command ValidateAmountCommand { get; set; }
        public Command ValidateTermCommand { get; set; }
        public Command ValidateQuotaCommand { get; set; }
        public Command LoanRefundSelectionCommand { get; set; }
        public Command ToolbarCommand { get; set; }
        public Command BankingAccountSelectionCommand { get; set; }
        public Command ValidateSelectedPaymentModeCommand { get; set; }

        /// <summary>
        /// Amount is checked only through ValidateAmountCommand; the toolbar paths validate term,
        /// quota, payment mode and account, not the amount.
        /// </summary>
        private bool ValidateAmount() {
            return _Amount.Validate();
        }

        /// <summary>
        /// Loads the payment modes for the "DISBURST" operation and prepares them for the picker.
        /// The list is cleared first, so if the request fails or throws the picker stays empty.
        /// </summary>
        private async Task LoadPaymentModes() {
            if (IsBusy) {
                return;
            }

            IsBusy = true;
            DataPaymentModeAppResponse response = null;

            try {
                _PaymentModeList.Clear();
                AnalyticsService.TrackEvent("Cargando Formas de Pago", new
                    Dictionary<string, string> { { "Method", $"ViewModel.LoadPaymentModes()" } });

                DataPaymentModeAppRequest vobjRequest = new DataPaymentModeAppRequest {
                    Operation = "DISBURST",
                    SystemShortName = "EBANK"
                };

                response = await _ApiDataService.LoadPaymentModes(vobjRequest);

                if (response.SessionTag.IsSuccessFull) {
                    PaymentModeList = new List<PaymentModeItem>(response.PaymentModeList);

                    // A null flag counts as 0 here, so unless the loan type allows SINPE, the
                    // first mode marked as SINPE is removed; only that first match is removed.
                    if (LoanTypeOnlineServiceDefinition.LoanTypeOnlineServiceDefinition_AllowSinpePaymentMode.GetValueOrDefault() == 0) {
                        PaymentModeItem vlItem = PaymentModeList
                            .Where(x => x.IsTeledolarSinpePaymentMode == 1).FirstOrDefault();
                        if (vlItem != null) {
                            PaymentModeList.Remove(vlItem);
                        }
                    }

                    // The placeholder goes in at index 0 after filtering, so it is always the
                    // first entry of a successful load.
                    PaymentModeList.Insert(0, new PaymentModeItem {
                        DATA_PaymentMode_Id = 0,
                        PaymentMode_Name = "SELECCIONE FORMA DE PAGO"
                    });
                    PaymentModeList = new List<PaymentModeItem>(PaymentModeList);

                    // When the loan type names a default mode, it is preselected through the
                    // setter, which also sets the validated id and the account section. If the id
                    // is not in the list, an item is built from the definition's id and name. It
                    // has no short name, so the account section stays hidden. For example, a
                    // default id of 5 missing from the list gives a selected item with id 5 and no
                    // account section.
                    if (LoanTypeOnlineServiceDefinition.DATA_PaymentMode_Id.GetValueOrDefault() != 0) {
                        PaymentModeSelected = PaymentModeList.FirstOrDefault(x => x.DATA_PaymentMode_Id == LoanTypeOnlineServiceDefinition.DATA_PaymentMode_Id) ?? new PaymentModeItem {
                            DATA_PaymentMode_Id = LoanTypeOnlineServiceDefinition.DATA_PaymentMode_Id,
                            PaymentMode_Name = LoanTypeOnlineServiceDefinition.PaymentMode_Name
                        };
                    }
                }
            }
            catch (Exception ex) {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", $"ViewModel.LoadPaymentModes()" } });
            }
            finally {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Used by the command so the amount error shows while the user edits; the result is
        /// discarded.
        /// </summary>
        private async Task ValidateAmountCommandAction() {
            ValidateAmount();
        }

        /// <summary>
        /// Opens the modal for choosing which existing loans to consolidate and merges the result
        /// into AutomaticLoanRefund.
        /// </summary>
        private async Task LoanRefundSelectionCommandAction() {
            if (IsBusy) {
                return;
            }

            // The subscription is made before navigating so it is in place when the modal sends
            // "LoanRefundSelection". Because of the type arguments, only messages sent with this
            // view model type as sender and an ObservableCollection payload reach it.
            MessagingCenter.Subscribe<LoanaApplicationRequestViewModel, ObservableCollection<LoanPaymentInformationItem>>(
                this,
                "LoanRefundSelection",
                async (sender, obj) => {
                    // Merges by LOAN_LoanOperation_Id: checked items are added if missing,
                    // unchecked ones are removed. For example, if the list holds operation 7 and
                    // the modal returns 7 unchecked and 9 checked, the list ends with only 9.
                    foreach (LoanPaymentInformationItem vloItem in obj) {
                        if (vloItem.IsChecked) {
                            if (!AutomaticLoanRefund.Any(x => x.LOAN_LoanOperation_Id == vloItem.LOAN_LoanOperation_Id)) {
                                AutomaticLoanRefund.Add(vloItem);
                            }
                        }
                        else {
                            LoanPaymentInformationItem vlItem = AutomaticLoanRefund.Where(x => x.LOAN_LoanOperation_Id == vloItem.LOAN_LoanOperation_Id).FirstOrDefault();
                            if (vlItem != null) {
                                AutomaticLoanRefund.Remove(vlItem);
                            }
                        }
                    }

                    // Removing the handler after the first message makes it one-shot, so opening
                    // the modal again does not stack handlers.
                    MessagingCenter.Unsubscribe<LoanaApplicationRequestViewModel, ObservableCollection<LoanPaymentInformationItem>>(this, "LoanRefundSelection");

                }
            );

            // The modal gets the candidate list itself and the application id;
            // LOANA_LoanApplication_Id must have a value here.
            LoanRefundSelectionBase vModalData = new LoanRefundSelectionBase {
                Items = LoanAvaiableForRefund,
                LOANA_LoanApplicationId = LoanApplication.LOANA_LoanApplication_Id.Value
            };

            await NavService.NavigateModalTo<LoanRefundSelectionViewModel, LoanRefundSelectionBase>(vModalData);
        }

        /// <summary>
        /// Creates the validated objects that don't depend on Init data: the amount range and the
        /// required payment mode and account, with their messages.
        /// </summary>
        private void AddValidations() {
            _Amount = new ValidatableObject<decimal>();
            _Amount.Validations.Add(new IsValidRangeRule<decimal> {
                MaxValue = 999999999,
                MinValue = 0,
                Type = NumberType.Amount
            });

            _PaymentModeSelectedID = new ValidatableObject<int>();
            _PaymentModeSelectedID.Validations.Add(new IsNotSelectedRule<int> {
                ValidationMessage = "Forma de Pago Requerida"
            });

            _SelectedBankingAccountID = new ValidatableObject<long?>();
            _SelectedBankingAccountID.Validations.Add(new IsNotNullOrEmptyRule<long?> {
                ValidationMessage = "Cuenta Bancaria Requerida"
            });
        }

        /// <summary>
        /// Command wrapper so the payment mode error shows when the picker changes; the result is
        /// discarded.
        /// </summary>
        private async Task ValidateSelectedPaymentModeCommandAction() {
            ValidateSelectedPaymentMode();
        }

        private bool ValidateSelectedPaymentMode() {
            return _PaymentModeSelectedID.Validate();
        }

        private async Task ValidateQuotaCommandAction() {
            ValidateQuota();
        }

        /// <summary>
        /// Quota rules exist only after Init added them; until then this has no rule to check.
        /// </summary>
        private bool ValidateQuota() {
            return _Quota.Validate();
        }

        private async Task ValidateTermCommandAction() {
            ValidateTerm();
        }

        /// <summary>
        /// The term range comes from Init; without DefAvailability the term has no rule.
        /// </summary>
        private bool ValidateTerm() {
            return _Term.Validate();
        }

        /// <summary>
        /// Opens the account picker for the current currency and stores the chosen account through
        /// BankingAccountSelected.
        /// </summary>
        private async Task BankingAccountSelectionCommandAction() {
            if (IsBusy) {
                return;
            }

            // Subscribed before loading and navigating so the modal's reply is caught; the handler
            // unsubscribes itself after one message.
            MessagingCenter.Subscribe<LoanaApplicationRequestViewModel, BankingAccountItem>(this, "BankingAccountSelection", async (sender, obj) => {
                BankingAccountSelected = obj;
                MessagingCenter.Unsubscribe<LoanaApplicationRequestViewModel, BankingAccountItem>(this, "BankingAccountSelection");
            });

            await LoadBankingAccounts();

            // BankingAccounts stays null until a load succeeds, so with no list the subscription
            // is dropped and no modal opens. After an earlier successful load, a later failed load
            // keeps the earlier list.
            if (BankingAccounts == null) {
                MessagingCenter.Unsubscribe<LoanaApplicationRequestViewModel, BankingAccountItem>(this, "BankingAccountSelection");
                return;
            }

            BankingAccountSelectionBase vModalData = new BankingAccountSelectionBase {
                Items = new List<BankingAccountItem>(BankingAccounts),
                ProcessType = BankingAccountModalSelectionType.LoanaRequest
            };

            // For a SINPE payment mode the modal gets only accounts marked IsSinpeCertified == 1.
            if (PaymentModeSelected.IsTeledolarSinpePaymentMode == 1) {
                vModalData = new BankingAccountSelectionBase {
                    Items = new List<BankingAccountItem>(BankingAccounts.Where(x => x.IsSinpeCertified == 1)),
                    ProcessType = BankingAccountModalSelectionType.LoanaRequest
                };
            }

            await NavService.NavigateModalTo<BankingAccountSelectionViewModel, BankingAccountSelectionBase>(vModalData);
        }

        /// <summary>
        /// Requests the customer's banking accounts in the loan type's currency and replaces
        /// BankingAccounts only when the response is successful.
        /// </summary>
        private async Task LoadBankingAccounts() {
            if (IsBusy) {
                return;
            }

            IsBusy = true;
            BankingAccountAppResponse response = null;

            try {
                AnalyticsService.TrackEvent("Cargando Cuentas Bancarias", new Dictionary<string, string> { { "Method", $"WithdrawalSavingsAccountsViewModel.LoadBankingAccounts()" } });

                BankingAccountAppRequest vobjRequest = new BankingAccountAppRequest {
                    DATA_CurrencyType_Id = _LoanTypeOnlineServiceDefinition.DATA_CurrencyType_Id
                };

                response = await _ApiDataService.LoadBankingAccounts(vobjRequest);

                if (response.SessionTag.IsSuccessFull) {
                    BankingAccounts = new List<BankingAccountItem>(response.BankingAccountList);
                }
            }
            catch (Exception ex) {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", $"ViewModel.LoadSavingsAccountTypes()" } });
            }
            finally {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The button text selects the step: evaluation with "Analizar", otherwise saving the
        /// payment mode and going to confirmation.
        /// </summary>
        private async Task ToolbarCommandAction() {
            if (ToolbarButtonName == "Analizar") {
                await EvaluateLoanApplicationCreditRules();
            }
            else {
                await GotoLoanApplicationConfirmation();
            }
        }

        /// <summary>
        /// Saves the chosen payment mode for the whole disbursement net amount and then opens the
        /// confirmation modal with the current screen state.
        /// </summary>
        private async Task GotoLoanApplicationConfirmation() {
            if (IsBusy) {
                return;
            }

            // The checks short-circuit, so only the first failing one runs and shows its error;
            // for example, an invalid term stops quota, mode and account from being checked.
            if (!ValidateTerm() || !ValidateQuota() || !ValidateSelectedPaymentMode() || !ValidateBankingAccount()) {
                return;
            }

            IsBusy = true;
            LoanApplicationPaymentModeAppResponse response = null;

            try {
                AnalyticsService.TrackEvent("Actualizando Forma de Pago", new Dictionary<string, string> { { "Method", $"ViewModel.GotoLoanApplicationConfirmation()" } });

                // Operation 1 and Active 1 are sent as constants; the disbursement net amount is
                // used both as the request total and as this mode's amount, and a missing account
                // is sent as id 0.
                LoanApplicationPaymentModeAppRequest vobjRequest =
                    new LoanApplicationPaymentModeAppRequest {
                        DisbursmentNetAmount = LoanApplicationAdditionalInfo.LoanApplicationAdditionalInfo_DisbursementNetAmount.Value,
                        IsSinpePaymentMode = _PaymentModeSelected.IsTeledolarSinpePaymentMode,
                        LOANA_LoanApplication_Id = LoanApplication.LOANA_LoanApplication_Id.Value,
                        Operation = 1,
                        PaymentMode = new LoanApplicationPaymentModeItem {
                            Active = 1,
                            DATA_PaymentMode_Id = PaymentModeSelected.DATA_PaymentMode_Id,
                            LOANA_LoanApplication_Id = LoanApplication.LOANA_LoanApplication_Id,
                            LoanApplicationPaymentMode_Amount = LoanApplicationAdditionalInfo.LoanApplicationAdditionalInfo_DisbursementNetAmount.Value,
                            LoanApplicationPaymentMode_Detail = "",
                            PERS_BankingAccount_Id = BankingAccountSelected?.PERS_BankingAccount_ID ?? 0
                        }
                    };

                response = await _ApiDataService.SaveLoanApplicationPaymentMode(vobjRequest);
            }
            catch (Exception ex) {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", $"ViewModel.GotoLoanApplicationConfirmation()" } });
            }
            finally {
                IsBusy = false;
            }

            // A null response (an exception was thrown) or a failed one shows the session message
            // and puts the button back to "Analizar".
            if (response == null || !response.SessionTag.IsSuccessFull) {
                await ShowMessageAsync(response?.SessionTag);
                ToolbarButtonName = "Analizar";
            }
            else {
                // The confirmation modal gets every piece of screen state, including the validated
                // objects and the lists, so it can show the application without loading it again.
                LoanApplicationConfirmData vModalData = new LoanApplicationConfirmData {
                    AutomaticLoanRefund = AutomaticLoanRefund,
                    CustomerPeriodicity = CustomerPeriodicity,
                    DefAvailability = DefAvailability,
                    IsQuotaSectionVisible = IsQuotaSectionVisible,
                    LoanApplication = LoanApplication,
                    LoanApplicationAdditionalInfo = LoanApplicationAdditionalInfo,
                    LoanAvaiableForRefund = LoanAvaiableForRefund,
                    LoanTypeOnlineServiceDefinition = LoanTypeOnlineServiceDefinition,
                    TermOrQuota = TermOrQuota,
                    SelectedBankingAccountID = SelectedBankingAccountID,
                    Amount = Amount,
                    BankingAccounts = BankingAccounts,
                    BankingAccountSelected = BankingAccountSelected,
                    PaymentModeSelectedID = PaymentModeSelectedID,
                    IsBankingAccountSectionVisible = IsBankingAccountSectionVisible,
                    IsLoanOperationRefundAvailable = IsLoanOperationRefundAvailable,
                    LoanApplicationCreditRuleEvaluationList = LoanApplicationCreditRuleEvaluationList,
                    PaymentModeList = PaymentModeList,
                    PaymentModeSelected = PaymentModeSelected,
                    Quota = Quota,
                    Term = Term
                };
                ToolbarButtonName = "Analizar";
                await NavService.NavigateModalTo<LoanaApplicationConfirmationViewModel, LoanApplicationConfirmData>(vModalData);
            }
        }

        /// <summary>
        /// Sends the application for credit rule evaluation, first working out the term from the
        /// quota when TermOrQuota is set, and then lets the user move on to confirmation unless a
        /// rejection rule failed.
        /// </summary>
        private async Task EvaluateLoanApplicationCreditRules() {
            if (IsBusy) {
                return;
            }

            // Same short-circuit checks as the confirmation step, so a failing check stops
            // evaluation before any request is sent.
            if (!ValidateTerm() || !ValidateQuota() || !ValidateSelectedPaymentMode() || !ValidateBankingAccount()) {
                return;
            }

            IsBusy = true;
            LoanApplicationAppResponse response = null;
            try {
                await ShowLottie("cloud.json", Lottie.Forms.RepeatMode.Reverse);
                AnalyticsService.TrackEvent("Analizando Solicitud", new Dictionary<string, string> { { "Method", $"ViewModel.EvaluateLoanApplicationCreditRules()" } });
                // The entered term is written into the application and the monthly term is reset
                // to 0; the term calculation below may overwrite both.
                LoanApplication.LoanApplication_LoanTermPeriodicity = (float)(_Term.Value);
                LoanApplication.LoanApplication_MonthlyTerm = 0;
                // A null refund list counts as 0. For example, refunding two loans with totals
                // 150,000 and 50,000 gives 200,000.
                LoanApplicationAdditionalInfo.LoansPaymentAmount = _AutomaticLoanRefund?.Sum(x => x.LoanPayment_TotalAmount) ?? 0;
                LoanApplicationAppRequest request = new LoanApplicationAppRequest {
                    LOANA_LoanApplication = LoanApplication,
                    LOANA_LoanApplicationAdditionalInfo = LoanApplicationAdditionalInfo,
                    NetAmount = _Amount.Value
                };

                // With TermOrQuota the principal is the net amount plus the refunded loans; for
                // example, 1,000,000 plus 200,000 gives a principal of 1,200,000 for the term
                // calculation at the entered quota.
                if (TermOrQuota) {
                    LoanaCalculateTermAppRequest termRequest = new LoanaCalculateTermAppRequest {
                        LOAN_LoanType_Id = LoanApplication.LOAN_LoanType_Id.Value,
                        LoanApplication_AnnualnterestRate = LoanApplication.LoanApplication_AnnualnterestRate.Value,
                        LoanPaymentPeriodicity = _Quota.Value,
                        Principal = (_Amount.Value + LoanApplicationAdditionalInfo.LoansPaymentAmount)
                    };
                    LoanaCalculateTermAppResponse term = await _ApiDataService.CalculateLoanTerm(termRequest);
                    // On success the calculated term is kept and the quota stays fixed:
                    // KeepSelectedQuota is set, the monthly payment is sent as 0, and the quota
                    // goes in as the periodic payment. If the calculation fails, evaluation goes
                    // on with the typed term.
                    if (term.SessionTag.IsSuccessFull) {
                        request.LOANA_LoanApplication.LoanApplication_MonthlyTerm = term.MonthsTerm;
                        request.KeepSelectedQuota = true;
                        _Term.Value = (decimal)term.LoanTermPeriodicity;
                        request.LOANA_LoanApplication.LoanApplication_MonthlyPayment = 0;
                        request.LOANA_LoanApplication.LoanApplication_LoanPaymentPeriodicity = _Quota.Value;
                        LoanApplication.LoanApplication_LoanTermPeriodicity = term.LoanTermPeriodicity;
                    }
                }

                // The SINPE flag comes from the chosen payment mode, and for SINPE the chosen
                // account id is sent as well; that id must have a value here.
                request.LOANA_LoanApplicationAdditionalInfo.UseSinpePaymentMode = PaymentModeSelected.IsTeledolarSinpePaymentMode ==
                                                                          1;
                if (request.LOANA_LoanApplicationAdditionalInfo.UseSinpePaymentMode) {
                    request.LOANA_LoanApplicationAdditionalInfo.PERS_BankingAccount_Id =
                        BankingAccountSelected.PERS_BankingAccount_ID.Value;
                }

                response = await _ApiDataService.EvaluateLoanApplicationCreditRules(request);
            }
            catch (Exception ex) {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", $"ViewModel.EvaluateLoanApplicationCreditRules()" } });
            }
            finally {
                IsBusy = false;
                await RemoveLottieAsync();
            }

            if (response == null || !response.SessionTag.IsSuccessFull) {
                await ShowMessageAsync(response?.SessionTag);
            }
            else {
                // The server's application and additional info replace the local ones, and Quota
                // takes the server's periodic payment, or 0 when it has none.
                LoanApplication = response.LOANA_LoanApplication;
                LoanApplicationAdditionalInfo = response.LOANA_LoanApplicationAdditionalInfo;
                Quota.Value = LoanApplication.LoanApplication_LoanPaymentPeriodicity ?? 0;
                // A null rule list is turned into an empty one, so no failed rules is handled like
                // a fully compliant application.
                if (response.LOANA_LoanApplicationCreditRuleEvaluationList == null) {
                    response.LOANA_LoanApplicationCreditRuleEvaluationList = new List<LoanApplicationCreditRuleEvaluation>();

                }

                LoanApplicationCreditRuleEvaluationList =
                    new List<LoanApplicationCreditRuleEvaluation>(response.LOANA_LoanApplicationCreditRuleEvaluationList);

                if (LoanApplicationCreditRuleEvaluationList != null && LoanApplicationCreditRuleEvaluationList.Count == 0) {
                    // The action sheet offers to keep analysing or to review for finishing; only
                    // the second choice goes straight to the confirmation step.
                    string vls = await Dialogs.ActionSheetAsync("Requisitos de Crédito Cumplidos", "Cancelar", null, null,
                        "Continuar Analizando",
                        "Revisar datos para finalizar");
                    if (vls == "Revisar datos para finalizar") {
                        await GotoLoanApplicationConfirmation();
                    }
                }
                else if (LoanApplicationCreditRuleEvaluationList == null) {
                    string vls = await Dialogs.ActionSheetAsync("Requisitos de Crédito Cumplidos", "Cancelar", null, null,
                        "Continuar Analizando",
                        "Revisar datos para finalizar");
                    if (vls == "Revisar datos para finalizar") {
                        await GotoLoanApplicationConfirmation();
                    }
                }
                else {
                    // Only rules whose non-compliance action is "RHZ" block moving on; failed
                    // rules with any other action still lead to the option to confirm.
                    bool vlbRuleRejectionAvaiable = false;
                    foreach (LoanApplicationCreditRuleEvaluation vlItem in LoanApplicationCreditRuleEvaluationList) {
                        if (vlItem.LoanApplicationCreditRuleEvaluation_NonComplianceAction == "RHZ") {
                            vlbRuleRejectionAvaiable = true;
                        }
                    }

                    if (vlbRuleRejectionAvaiable) {
                        await Dialogs.AlertAsync(new AlertConfig() {
                            Message = "Favor Revisar Reglas Incumplidas de Tipo Rechazo", Title = "Incumplimiento de Reglas", OkText = "Aceptar"
                        });
                    }
                    else {
                        string vls = await Dialogs.ActionSheetAsync("Requisitos de Crédito Cumplidos", "Cancelar", null, null,
                            "Continuar Analizando",
                            "Revisar datos para finalizar");
                        if (vls == "Revisar datos para finalizar") {
                            await GotoLoanApplicationConfirmation();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the payment mode is invalid, so the payment mode error is the one
        /// shown, and true for modes other than "TRF" and "TTR". Only those two modes require the
        /// account, for example "TRF" with the placeholder account fails because the stored id is
        /// null.
        /// </summary>
        private bool ValidateBankingAccount() {
            return (!ValidateSelectedPaymentMode() ||
                    (!(PaymentModeSelected.PaymentMode_ShortName == "TRF" ||
                       PaymentModeSelected.PaymentMode_ShortName == "TTR") || SelectedBankingAccountID.Validate()));
        }

        #endregion

        #region Inherited methods

        public override async Task Init() {
        }

        /// <summary>
        /// Fills the screen from the created application: it copies the model objects, loads
        /// periodicity and payment modes, adds the term and quota rules, sets section visibility,
        /// and offers loan consolidation when allowed.
        /// </summary>
        public override async Task Init(CreateLoanApplicationAppResponse parameter) {
            LoanApplication = parameter.LOANA_LoanApplication;
            LoanApplicationAdditionalInfo = parameter.LOANA_LoanApplicationAdditionalInfo;
            DefAvailability = parameter.LOANA_DefAvailability;
            LoanTypeOnlineServiceDefinition = parameter.LoanTypeOnlineServiceDefinition;

            if (LoanTypeOnlineServiceDefinition.LoanTypeOnlineServiceDefinition_ShowMonthlyPaymentSection ==
                1 &&
                !LoanTypeOnlineServiceDefinition.ShowSwitchMonthlyOrTermSection) {
                TermOrQuota =
                    true; //si solo está el Monthly muestra el term & quota validado para registrar el monto
            }

            AutomaticLoanRefund = parameter.AutomaticLoanRefund;
            LoanAvaiableForRefund = parameter.LoanAvaiableForRefund;
            // Periodicity is awaited before payment modes because both guard on IsBusy, and it
            // must finish before the minimum term is read from CustomerPeriodicity.
            if (DefAvailability != null) {
                await LoadPeriodicity();
                await LoadPaymentModes();

                // The minimum term is a quarter of the periodicity's monthly factor rounded down:
                // factor 4 gives 1, factor 2 gives 0, and a missing periodicity gives 0.
                decimal minimumTermPeriod = (decimal)Math.Floor(0.25 * (CustomerPeriodicity?.Periodicity_MonthlyFactor ?? 0));
                // The term starts at the maximum allowed, so a valid value is already filled in
                // before the user edits it.
                _Term.Value = (decimal)DefAvailability.DefAvailability_MaximumTerm.Value;
                _Term.Validations.Add(new IsValidRangeRule<decimal> {
                    MaxValue = DefAvailability.DefAvailability_MaximumTerm.Value,
                    MinValue = minimumTermPeriod,
                    Type = NumberType.Amount
                });

                _Quota.Validations.Add(new IsValidRangeRule<decimal> {
                    MaxValue = 999999999,
                    MinValue = 0,
                    Type = NumberType.Amount
                });
            }

            if (parameter.LoanTypeInterestRate.LoanTypeAdditionalInfo_OperationWillBeCancelledAtDueDate == 1) {
                IsQuotaSectionVisible = false;
            }

            // The refund section depends only on the loan type allowing payment of another loan;
            // consolidation is offered only when mass consolidation is also allowed and there is
            // at least one candidate.
            IsLoanOperationRefundAvailable =
                LoanTypeOnlineServiceDefinition.LoanTypeOnlineServiceDefinition_AllowPayingAnotherLoan == 1;

            if (IsLoanOperationRefundAvailable) {
                if (parameter.Parameter_AllowMassiveLoanConsolidation) {
                    if ((LoanAvaiableForRefund?.Count ?? 0) > 0) {
                        string vlsSelection = await Dialogs.ActionSheetAsync("¿Desea Unificar Créditos?",
                            "No deseo unificar",
                            null,
                            null,
                            "Sí, unificar todos", "Seleccionar créditos a unificar"
                        );

                        // The action sheet returns the text of the chosen button, and the cancel
                        // text "No deseo unificar" is one of the cases; any other result does
                        // nothing.
                        switch (vlsSelection) {
                            case "Sí, unificar todos":
                                // Candidates whose operation id is already in AutomaticLoanRefund
                                // are skipped, so they are neither added twice nor re-checked
                                // here.
                                foreach (LoanPaymentInformationItem item in LoanAvaiableForRefund) {
                                    if (!AutomaticLoanRefund.Any(x => x.LOAN_LoanOperation_Id == item.LOAN_LoanOperation_Id)) {
                                        item.IsChecked = true;
                                        AutomaticLoanRefund.Add(item);
                                    }
                                }

                                await UpdateLoanaRefundSelection();
                                break;
                            case "No deseo unificar":
                                await Dialogs.AlertAsync(
                                    "En caso de desear aún realizarlo presionar la  opción [Refundir Operaciones Actuales]");
                                break;
                            case "Seleccionar créditos a unificar":
                                // Runs the same flow as the refund selection button, opening the
                                // modal where the user picks individual loans.
                                LoanRefundSelectionCommand.Execute(null);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends the checked candidate loans for the application to the server and reports whether
        /// the update succeeded; it returns false when busy or when nothing is checked.
        /// </summary>
        private async Task<bool> UpdateLoanaRefundSelection() {
            if (IsBusy) {
                return false;
            }


            // With no checked candidate nothing is sent; the user is told to check an operation or
            // cancel.
            if (!LoanAvaiableForRefund.Any(x => x.IsChecked)) {
                await Dialogs.AlertAsync(new AlertConfig {
                    Message =
                        "Debe seleccionar una operación marcando el Check. Si no desea refundir/consolidar ninguno presionar botón cancelar",
                    OkText = "Aceptar",
                    Title = "Atención"
                });
                return false;
            }

            IsBusy = true;
            BaseAppResponse response = null;

            try {
                // The loading dialog is shown inside the using block, so it is disposed and closed
                // when the request ends or throws.
                using (Dialogs.Loading("Refundiendo Créditos...")) {
                    AnalyticsService.TrackEvent("Refundiendo Créditos", new Dictionary<string, string> { { "Method", $"ViewModel.UpdateLoanaRefundSelection()" } });

                    UpdateLoanPaymentAppRequest vobjRequest = new UpdateLoanPaymentAppRequest {
                        LOANA_LoanApplication_Id = LoanApplication.LOANA_LoanApplication_Id.Value,
                        LoanPaymentList = new List<LoanPaymentInformationItem>(LoanAvaiableForRefund
                                .Where(x => x.IsChecked))
                    };

                    response = await _ApiDataService.UpdateLoanaRefund(vobjRequest);
                }
            }
            catch (Exception ex) {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", $"ViewModel.LoadSavingAccounts()" } });
            }
            finally {
                IsBusy = false;
            }

            if (response == null || !response.SessionTag.IsSuccessFull) {
                await ShowMessageAsync(response?.SessionTag);
            }

            // Success requires a response and a successful session tag; a null response means an
            // exception was logged above.
            return response != null && response.SessionTag.IsSuccessFull;
        }

        /// <summary>
        /// Loads the customer's payment periodicity for the term label and the minimum term; it
        /// returns null at once if another call holds IsBusy.
        /// </summary>
        private async Task<CustomerPeriodicityAppResponse> LoadPeriodicity() {
            if (IsBusy) {
                return null;
            }

            IsBusy = true;
            CustomerPeriodicityAppResponse response = null;

            try {
                AnalyticsService.TrackEvent("Cargando Periodicidad", new Dictionary<string, string> { { "Method", $"ViewModel.LoadPeriodicity()" } });
                BaseRequest vobjRequest = new BaseRequest();
                response = await _ApiDataService.GetCustomerPeriodicity(vobjRequest);
                // The label is set from the response before the success check, so a failed
                // response still updates it, while CustomerPeriodicity changes only on success.
                TermPeriodicityLabel = response.Periodicity_Name;
                if (response.SessionTag.IsSuccessFull) {
                    CustomerPeriodicity = response;
                }
            }
            catch (Exception ex) {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", $"ViewModel.LoadPeriodicity()" } });
            }
            finally {
                IsBusy = false;
            }

            // Returns the stored periodicity rather than the response, so a failed request returns
            // the earlier value or null.
            return CustomerPeriodicity;
        }

        #endregion
    }
}
