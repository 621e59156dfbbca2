/*
 * Drives a loan application confirmation screen. Init(parameter) copies the state gathered on
 * earlier screens and derives the displayed totals. The save command first sends that state to the
 * server for credit rule evaluation, optionally asking it to compute the term from the chosen
 * quota, and replaces the local application with the server's version. Only if no rule demands
 * rejection does it ask the user to confirm and then submit the application for approval. The
 * IsBusy flag from the base class keeps overlapping server calls from running, and Init must run
 * before either command so the fields the commands read are filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Helpers.Validations;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using Lottie.Forms;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    /// <summary>
    /// Bound to the confirmation page; typed on LoanApplicationConfirmData, which Init(parameter)
    /// unpacks into the properties below.
    /// </summary>
    public class LoanaApplicationConfirmationViewModel : BaseViewModel<LoanApplicationConfirmData>
    {
        /// <summary>
        /// Client for the term calculation, rule evaluation, approval and periodicity calls made
        /// below.
        /// </summary>
        private readonly IApiDataService _ApiDataService;

        public LoanaApplicationConfirmationViewModel(
            INavService navService,
            IApiDataService apiDataService,
            IAnalyticsService analyticsService,
            IUserDialogs dialogs,
            IPathService dbPathService,
            AppData data) : base(
                navService,
                analyticsService,
                dialogs,
                dbPathService,
                data)
        {
            // The constructor fills every bound object and list with an empty instance so bindings
            // and commands find no null before Init(parameter) supplies the real values. It also
            // sets default flags and the default button label.
            this._ApiDataService = apiDataService;
            // Each command wraps its async method in a lambda. Any exception not handled inside
            // the method surfaces from an async void delegate rather than to the caller.
            this.SaveLoanApplicationTapCommand = new Command(async () => await this.SaveLoanApplicationTapCommandAsync());
            this.CancelLoanApplicationTapCommand = new Command(async () => await this.CancelLoanApplicationTapCommandAsync());
            AutomaticLoanRefund = new List<LoanPaymentInformationItem>();
            CustomerPeriodicity = new CustomerPeriodicityAppResponse();
            DefAvailability = new DefAvailabilityInfo();
            IsQuotaSectionVisible = true;
            LoanApplication = new LoanApplicationItem();
            LoanApplicationAdditionalInfo = new LoanApplicationAdditionalInfo();
            LoanAvaiableForRefund = new List<LoanPaymentInformationItem>();
            LoanTypeOnlineServiceDefinition = new LoanTypeOnlineServiceDefinition();
            // True by default, so the evaluation step asks the server to compute the term from the
            // quota unless Init(parameter) sets otherwise.
            TermOrQuota = true;
            SelectedBankingAccountID = new ValidatableObject<long?>();
            Amount = new ValidatableObject<decimal>();
            BankingAccounts = new List<BankingAccountItem>();
            BankingAccountSelected = new BankingAccountItem();
            PaymentModeSelectedID = new ValidatableObject<int>();
            IsBankingAccountSectionVisible = true;
            IsLoanOperationRefundAvailable = true;
            LoanApplicationCreditRuleEvaluationList = new List<LoanApplicationCreditRuleEvaluation>();
            PaymentModeList = new List<PaymentModeItem>();
            PaymentModeSelected = new PaymentModeItem();
            Quota = new ValidatableObject<decimal>();
            Term = new ValidatableObject<decimal>();
            // Same label Init(parameter) picks when online approval is not allowed.
            this.ProcessButtonName = "Enviar Solicitud";
        }

        public Command SaveLoanApplicationTapCommand { get; set; }

        public Command CancelLoanApplicationTapCommand { get; set; }

        private decimal _Principal;
        /// <summary>
        /// This and the other full properties raise PropertyChanged on every assignment, even when
        /// the value is unchanged, so the page always refreshes.
        /// </summary>
        public decimal Principal
        {
            get => this._Principal;
            set
            {
                this._Principal = value;
                this.OnPropertyChanged("Principal");
            }
        }

        private decimal _AnticipatedInterestAmount;
        public decimal AnticipatedInterestAmount
        {
            get => this._AnticipatedInterestAmount;
            set
            {
                this._AnticipatedInterestAmount = value;
                this.OnPropertyChanged("AnticipatedInterestAmount");
            }
        }

        private decimal _LoanRefundAmount;
        public decimal LoanRefundAmount
        {
            get => this._LoanRefundAmount;
            set
            {
                this._LoanRefundAmount = value;
                this.OnPropertyChanged("LoanRefundAmount");
            }
        }

        /// <summary>
        /// Charges, refunded loans, anticipated interest, principal and net disbursement are
        /// display-only copies taken from the application objects in Init(parameter). They are not
        /// recomputed when the evaluation replaces those objects.
        /// </summary>
        private decimal _Charges;
        public decimal Charges
        {
            get => this._Charges;
            set
            {
                this._Charges = value;
                this.OnPropertyChanged("Charges");
            }
        }

        private decimal _DisbursmentNetAmount;
        public decimal DisbursmentNetAmount
        {
            get => this._DisbursmentNetAmount;
            set
            {
                this._DisbursmentNetAmount = value;
                this.OnPropertyChanged("DisbursmentNetAmount");
            }
        }

        /// <summary>
        /// Replaced wholesale by the server's copy after a successful rule evaluation, and that
        /// copy is what the approval request sends.
        /// </summary>
        private LoanApplicationItem _LoanApplication;

        public LoanApplicationItem LoanApplication
        {
            get => this._LoanApplication;
            set
            {
                this._LoanApplication = value;
                this.OnPropertyChanged("LoanApplication");
            }
        }

        private LoanApplicationAdditionalInfo _LoanApplicationAdditionalInfo;

        public LoanApplicationAdditionalInfo LoanApplicationAdditionalInfo
        {
            get => this._LoanApplicationAdditionalInfo;
            set
            {
                this._LoanApplicationAdditionalInfo = value;
                this.OnPropertyChanged("LoanApplicationAdditionalInfo");
            }
        }

        private DefAvailabilityInfo _DefAvailability;

        public DefAvailabilityInfo DefAvailability
        {
            get => this._DefAvailability;
            set
            {
                this._DefAvailability = value;
                this.OnPropertyChanged("DefAvailability");
            }
        }

        private LoanTypeOnlineServiceDefinition _LoanTypeOnlineServiceDefinition;

        public LoanTypeOnlineServiceDefinition LoanTypeOnlineServiceDefinition
        {
            get => this._LoanTypeOnlineServiceDefinition;
            set
            {
                this._LoanTypeOnlineServiceDefinition = value;
                this.OnPropertyChanged("LoanTypeOnlineServiceDefinition");
            }
        }

        /// <summary>
        /// Payments that are added to the requested amount when the principal for the term
        /// calculation is built.
        /// </summary>
        private List<LoanPaymentInformationItem> _AutomaticLoanRefund;

        public List<LoanPaymentInformationItem> AutomaticLoanRefund
        {
            get => this._AutomaticLoanRefund;
            set
            {
                this._AutomaticLoanRefund = value;
                this.OnPropertyChanged("AutomaticLoanRefund");
            }
        }

        private List<LoanPaymentInformationItem> _LoanAvaiableForRefund;

        public List<LoanPaymentInformationItem> LoanAvaiableForRefund
        {
            get => this._LoanAvaiableForRefund;
            set
            {
                this._LoanAvaiableForRefund = value;
                this.OnPropertyChanged("LoanAvaiableForRefund");
            }
        }

        /// <summary>
        /// Rules returned by the last evaluation. Assigning a new list, rather than mutating the
        /// old one, is what notifies the page.
        /// </summary>
        private List<LoanApplicationCreditRuleEvaluation> _LoanApplicationCreditRuleEvaluationList;

        public List<LoanApplicationCreditRuleEvaluation> LoanApplicationCreditRuleEvaluationList
        {
            get => this._LoanApplicationCreditRuleEvaluationList;
            set
            {
                this._LoanApplicationCreditRuleEvaluationList = value;
                this.OnPropertyChanged("LoanApplicationCreditRuleEvaluationList");
            }
        }

        private List<PaymentModeItem> _PaymentModeList;

        public List<PaymentModeItem> PaymentModeList
        {
            get => this._PaymentModeList;
            set
            {
                this._PaymentModeList = value;
                this.OnPropertyChanged("PaymentModeList");
            }
        }
        /// <summary>
        /// Net amount the customer asked for. Its Value feeds both the evaluation request's
        /// NetAmount and the principal used for the term calculation.
        /// </summary>
        private ValidatableObject<decimal> _Amount;

        public ValidatableObject<decimal> Amount
        {
            get => this._Amount;
            set
            {
                this._Amount = value;
                this.OnPropertyChanged("Amount");
            }
        }

        /// <summary>
        /// Payment per period chosen by the user. Sent as the periodicity for the term calculation,
        /// and overwritten from the server's application after evaluation.
        /// </summary>
        private ValidatableObject<decimal> _Quota;

        public ValidatableObject<decimal> Quota
        {
            get => this._Quota;
            set
            {
                this._Quota = value;
                this.OnPropertyChanged("Quota");
            }
        }

        private List<BankingAccountItem> _BankingAccounts;

        public List<BankingAccountItem> BankingAccounts
        {
            get => this._BankingAccounts;
            set
            {
                this._BankingAccounts = value;
                this.OnPropertyChanged("BankingAccounts");
            }
        }

        /// <summary>
        /// Term in periods. Its Value goes into the application before evaluation and is
        /// overwritten with the server-computed term when the calculation succeeds.
        /// </summary>
        private ValidatableObject<decimal> _Term;

        public ValidatableObject<decimal> Term
        {
            get => this._Term;
            set
            {
                this._Term = value;
                this.OnPropertyChanged("Term");
            }
        }

        private bool _IsQuotaSectionVisible;

        public bool IsQuotaSectionVisible
        {
            get => this._IsQuotaSectionVisible;
            set
            {
                this._IsQuotaSectionVisible = value;
                this.OnPropertyChanged("IsQuotaSectionVisible");
            }
        }

        private bool _IsLoanOperationRefundAvailable;

        public bool IsLoanOperationRefundAvailable
        {
            get => this._IsLoanOperationRefundAvailable;
            set
            {
                this._IsLoanOperationRefundAvailable = value;
                this.OnPropertyChanged("IsLoanOperationRefundAvailable");
            }
        }
        #region Properties

        /// <summary>
        /// Auto-property with no change notification, unlike its neighbours. Bindings do not see
        /// later reassignments, such as the one in LoadPeriodicity.
        /// </summary>
        public CustomerPeriodicityAppResponse CustomerPeriodicity { get; set; }

        private string _ToolbarButtonName;
        public string ToolbarButtonName
        {
            get => this._ToolbarButtonName;
            set
            {
                this._ToolbarButtonName = value;
                this.OnPropertyChanged(nameof(ToolbarButtonName));
            }
        }

        private bool _IsBankingAccountSectionVisible;
        public bool IsBankingAccountSectionVisible
        {
            get => this._IsBankingAccountSectionVisible;
            set
            {
                this._IsBankingAccountSectionVisible = value;
                this.OnPropertyChanged(nameof(IsBankingAccountSectionVisible));
            }
        }

        private ValidatableObject<int> _PaymentModeSelectedID;

        public ValidatableObject<int> PaymentModeSelectedID
        {
            get => this._PaymentModeSelectedID;
            set
            {
                this._PaymentModeSelectedID = value;
                this.OnPropertyChanged(nameof(PaymentModeSelectedID));
            }
        }

        /// <summary>
        /// Its IsTeledolarSinpePaymentMode flag decides whether a banking account goes into the
        /// evaluation request and which confirmation text is shown.
        /// </summary>
        private PaymentModeItem _PaymentModeSelected;

        public PaymentModeItem PaymentModeSelected
        {
            get => this._PaymentModeSelected;
            set
            {
                this._PaymentModeSelected = value;
                this.OnPropertyChanged(nameof(PaymentModeSelected));
            }
        }

        /// <summary>
        /// Only read when the selected payment mode has the Sinpe flag set to 1; its account ID is
        /// then copied into the request.
        /// </summary>
        private BankingAccountItem _BankingAccountSelected;

        public BankingAccountItem BankingAccountSelected
        {
            get => this._BankingAccountSelected;
            set
            {
                this._BankingAccountSelected = value;
                this.OnPropertyChanged(nameof(BankingAccountSelected));
            }
        }

        private ValidatableObject<long?> _SelectedBankingAccountID;

        public ValidatableObject<long?> SelectedBankingAccountID
        {
            get => this._SelectedBankingAccountID;
            set
            {
                this._SelectedBankingAccountID = value;
                this.OnPropertyChanged(nameof(SelectedBankingAccountID));
            }
        }

        private string _ProcessButtonName;

        public string ProcessButtonName
        {
            get => this._ProcessButtonName;
            set
            {
                this._ProcessButtonName = value;
                this.OnPropertyChanged("ProcessButtonName");
            }
        }

        /// <summary>
        /// When true, evaluation first asks the server for the term that fits the chosen quota;
        /// when false, the term already in Term is sent unchanged.
        /// </summary>
        public bool TermOrQuota { get; set; }
        #endregion

        /// <summary>
        /// Closes the modal without sending anything.
        /// </summary>
        private async Task CancelLoanApplicationTapCommandAsync()
        {
            await NavService.GoBackModal();
        }

        /// <summary>
        /// Returns true when the server accepted the evaluation and no returned rule has the "RHZ"
        /// non-compliance action. It returns false when busy, on any failed or thrown call, or when
        /// such a rule exists. On success the local application and additional info are replaced by
        /// the server's versions.
        /// </summary>
        private async Task<bool> EvaluateLoanApplicationCreditRules()
        {
            // An evaluation already in flight makes this return false, which the save command
            // treats like a rejection.
            if (IsBusy) return false;

            IsBusy = true;
            LoanApplicationAppResponse response = null;

            try
            {

                await ShowLottie("cloud.json", RepeatMode.Reverse);
                AnalyticsService.TrackEvent("Analizando Solicitud Paso Final", new Dictionary<string, string> {
                    { "Method", $"{nameof(LoanaApplicationConfirmationViewModel)}.{nameof(EvaluateLoanApplicationCreditRules)}()" }
                });
                // Copies the user's term into the application as float and clears the monthly
                // term. The monthly term stays 0 unless the term calculation below succeeds.
                LoanApplication.LoanApplication_LoanTermPeriodicity = (float)_Term.Value;
                LoanApplication.LoanApplication_MonthlyTerm = 0;
                // Sums the payments of the loans refunded automatically, giving 0 when the list is
                // null. For payments of 100 and 250 the result is 350.
                LoanApplicationAdditionalInfo.LoansPaymentAmount = _AutomaticLoanRefund?.Sum(x => x.LoanPayment_TotalAmount) ?? 0;
                LoanApplicationAppRequest request = new LoanApplicationAppRequest()
                {
                    LOANA_LoanApplication = LoanApplication,
                    LOANA_LoanApplicationAdditionalInfo = LoanApplicationAdditionalInfo,
                    NetAmount = _Amount.Value
                };

                // With Amount 1000 and 350 in refunds, the server is asked for the term of a 1350
                // principal at the chosen quota and the application's rate. A null loan type or
                // rate makes .Value throw, and the catch below then leaves response null.
                if (TermOrQuota)
                {
                    var calculateRequest = new LoanaCalculateTermAppRequest
                    {
                        LOAN_LoanType_Id = LoanApplication.LOAN_LoanType_Id.Value,
                        LoanApplication_AnnualnterestRate = LoanApplication.LoanApplication_AnnualnterestRate.Value,
                        LoanPaymentPeriodicity = _Quota.Value,
                        Principal = _Amount.Value + LoanApplicationAdditionalInfo.LoansPaymentAmount
                    };

                    var calculateResponse = 
                        await this._ApiDataService.CalculateLoanTerm(calculateRequest);

                    // Only on success are the computed monthly term, quota and term written back
                    // and KeepSelectedQuota set. On failure the request goes on with the values
                    // set above.
                    if (calculateResponse.SessionTag.IsSuccessFull)
                    {
                        request.LOANA_LoanApplication.LoanApplication_MonthlyTerm = calculateResponse.MonthsTerm;
                        request.KeepSelectedQuota = true;
                        _Term.Value = (decimal)calculateResponse.LoanTermPeriodicity;
                        // Clears the monthly payment and sends the quota as the payment
                        // periodicity instead.
                        request.LOANA_LoanApplication.LoanApplication_MonthlyPayment = default(decimal);
                        request.LOANA_LoanApplication.LoanApplication_LoanPaymentPeriodicity = _Quota.Value;
                        LoanApplication.LoanApplication_LoanTermPeriodicity = calculateResponse.LoanTermPeriodicity;
                    }
                }

                // Sinpe mode is on only when the flag equals 1 exactly. The banking account is
                // attached only in that case, and a null account ID throws into the catch.
                request.LOANA_LoanApplicationAdditionalInfo.UseSinpePaymentMode = PaymentModeSelected.IsTeledolarSinpePaymentMode == 1;
                if (request.LOANA_LoanApplicationAdditionalInfo.UseSinpePaymentMode)
                {
                    request.LOANA_LoanApplicationAdditionalInfo.PERS_BankingAccount_Id = BankingAccountSelected.PERS_BankingAccount_ID.Value;
                }

                response = await this._ApiDataService.EvaluateLoanApplicationCreditRules(request);
            }

            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> {
                    { "Method", $"{nameof(LoanaApplicationConfirmationViewModel)}.{nameof(EvaluateLoanApplicationCreditRules)}()" }
                });
            }
            finally
            {
                // Runs before the result check, so the busy flag is cleared and the animation
                // removed whether the calls succeeded, failed or threw.
                IsBusy = false;
                await RemoveLottieAsync();
            }

            // A null response means an exception was caught above. The message is then shown with
            // a null session tag.
            if (response == null || !response.SessionTag.IsSuccessFull)
            {
                await ShowMessageAsync(response?.SessionTag, false);
                return false;
            }

            LoanApplication = response.LOANA_LoanApplication;
            LoanApplicationAdditionalInfo = response.LOANA_LoanApplicationAdditionalInfo;
            // Quota follows the server's payment periodicity, falling back to 0 when the server
            // sends none.
            this.Quota.Value = LoanApplication.LoanApplication_LoanPaymentPeriodicity ?? decimal.Zero;

            // A missing list is treated as no rules, which the next check turns into success.
            if (response.LOANA_LoanApplicationCreditRuleEvaluationList == null)
            {
                response.LOANA_LoanApplicationCreditRuleEvaluationList = new List<LoanApplicationCreditRuleEvaluation>();
            }

            LoanApplicationCreditRuleEvaluationList = new List<LoanApplicationCreditRuleEvaluation>(response.LOANA_LoanApplicationCreditRuleEvaluationList);

            if (LoanApplicationCreditRuleEvaluationList != null && LoanApplicationCreditRuleEvaluationList.Count == 0)
            {
                return true;
            }

            if (LoanApplicationCreditRuleEvaluationList == null) return true;

            bool hasRulesRejected = false;

            // Scans every rule rather than stopping early. Any single rule whose action equals
            // "RHZ" exactly blocks the application, and rules with other actions do not.
            foreach (LoanApplicationCreditRuleEvaluation creditRule in LoanApplicationCreditRuleEvaluationList)
            {
                if (creditRule.LoanApplicationCreditRuleEvaluation_NonComplianceAction == "RHZ")
                {
                    hasRulesRejected = true;
                }
            }

            if (hasRulesRejected)
            {
                // Shows the rejection alert, but the page's rule list has already been updated, so
                // the failing rules stay visible behind it.
                await Dialogs.AlertAsync(
                    new AlertConfig
                    {
                        Message = "Favor Revisar Reglas Incumplidas de Tipo Rechazo",
                        Title = "Incumplimiento de Reglas",
                        OkText = "Aceptar"
                    });

                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Order matters: evaluation runs first and always clears IsBusy in its finally, then this
        /// method takes the busy flag for the confirmation and approval steps.
        /// </summary>
        private async Task SaveLoanApplicationTapCommandAsync()
        {

            // Any false result, including a busy or failed evaluation, closes the modal instead of
            // leaving the user on it.
            if (!await this.EvaluateLoanApplicationCreditRules())
            {
                await this.NavService.GoBackModal();
                return;
            }

            if (IsBusy) return;

            IsBusy = true;

            string title = "Confirmación";
            string message = "¿Está seguro que desea procesar la solicitud?";

            // Picks the confirmation text. The defaults give way to the loan type's first
            // conditional check when its label is non-blank and its flag is 1.
            if (!String.IsNullOrWhiteSpace(LoanTypeOnlineServiceDefinition.LoanTypeOnlineServiceDefinition_ConditionalCheck01CheckLabel))
            {

                if (LoanTypeOnlineServiceDefinition.LoanTypeOnlineServiceDefinition_ConditionalCheck01 == 1)
                {
                    title = LoanTypeOnlineServiceDefinition.LoanTypeOnlineServiceDefinition_ConditionalCheck01Title;
                    message = LoanTypeOnlineServiceDefinition.LoanTypeOnlineServiceDefinition_ConditionalCheck01CheckLabel;
                }
            }

            // Sinpe text is checked last, so it wins when both conditions hold, but only if its
            // label is non-blank. The title is taken as is, even if blank.
            if (PaymentModeSelected.IsTeledolarSinpePaymentMode == 1 && !String.IsNullOrWhiteSpace(LoanTypeOnlineServiceDefinition.LoanTypeOnlineServiceDefinition_SinpeConditionalCheckLabel))
            {
                title = LoanTypeOnlineServiceDefinition.LoanTypeOnlineServiceDefinition_SinpeConditionalCheckTitle;
                message = LoanTypeOnlineServiceDefinition.LoanTypeOnlineServiceDefinition_SinpeConditionalCheckLabel;
            }

            bool confirm = await Dialogs.ConfirmAsync(
                new ConfirmConfig
                {
                    CancelText = "Cancelar",
                    Title = title,
                    Message = message,
                    OkText = "Confirmar"
                });

            // Declining frees the busy flag and leaves the modal open so the user can try again.
            if (!confirm)
            {
                IsBusy = false;
                return;
            }

            LoanApplicationAppResponse response = null;

            try
            {
                // The loading dialog is disposed at the end of the using block, so it closes even
                // when the approval call throws.
                using (Dialogs.Loading("Procesando Solicitud...", maskType: null))
                {
                    AnalyticsService.TrackEvent("Procesando Solicitud de Crédito", new Dictionary<string, string> {
                        { "Method", $"{nameof(LoanaApplicationConfirmationViewModel)}.{nameof(SaveLoanApplicationTapCommandAsync)}()" }
                    });
                    var request = new LoanApplicationAppRequest()
                    {
                        LOANA_LoanApplication = this.LoanApplication,
                        LOANA_LoanApplicationAdditionalInfo = this.LoanApplicationAdditionalInfo,
                        ProcessType = (LoanTypeOnlineServiceDefinition.LoanTypeOnlineServiceDefinition_AllowLoanApplicationOnlineApproval ?? 0) == 1 ? "A" : "S"
                    };

                    response = await this._ApiDataService.ApproveLoanApplication(request);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> {
                    { "Method", $"{nameof(LoanaApplicationConfirmationViewModel)}.{nameof(SaveLoanApplicationTapCommandAsync)}()" }
                });
            }
            finally
            {
                IsBusy = false;
            }

            // On success the modal is closed, the server's message is shown, and then one more
            // page is popped.
            if (response != null && response.SessionTag.IsSuccessFull)
            {
                await this.NavService.GoBackModal();
                await ShowMessageAsync(response.SessionTag, true);
                await this.NavService.GoBack();
                return;
            }

            // On failure, including a thrown call that leaves response null, the message is shown
            // and the modal stays open.
            await ShowMessageAsync(response?.SessionTag, false);
        }

        public override async Task Init()
        {

        }

        /// <summary>
        /// Returns null when busy. Otherwise it returns CustomerPeriodicity, which is replaced only
        /// by a successful response, so a failure returns whatever value was held before.
        /// </summary>
        private async Task<CustomerPeriodicityAppResponse> LoadPeriodicity()
        {
            if (IsBusy) return null;
            IsBusy = true;

            CustomerPeriodicityAppResponse response = null;
            try
            {
                AnalyticsService.TrackEvent("Cargando Periodicidad", new Dictionary<string, string> {
                                { "Method", $"ViewModel.{nameof(LoadPeriodicity)}()"}
                });
                BaseRequest request = new BaseRequest();
                response = await this._ApiDataService.GetCustomerPeriodicity(request);
                // A null response throws here and is handled by the catch, leaving the old
                // periodicity in place.
                if (response.SessionTag.IsSuccessFull)
                {
                    this.CustomerPeriodicity = response;
                }
                
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> {
                    { "Method", $"ViewModel.{nameof(LoadPeriodicity)}()" }
                });
            }
            finally
            {
                IsBusy = false;
            }
            return this.CustomerPeriodicity;
        }

        /// <summary>
        /// Unpacks the data collected on earlier screens into the bound properties and replaces the
        /// empty defaults set in the constructor.
        /// </summary>
        public override async Task Init(LoanApplicationConfirmData parameter)
        {
            LoanApplication = parameter.LoanApplication;
            LoanApplicationAdditionalInfo = parameter.LoanApplicationAdditionalInfo;
            DefAvailability = parameter.DefAvailability;
            LoanTypeOnlineServiceDefinition = parameter.LoanTypeOnlineServiceDefinition;
            AutomaticLoanRefund = parameter.AutomaticLoanRefund;
            LoanAvaiableForRefund = parameter.LoanAvaiableForRefund;
            LoanApplicationCreditRuleEvaluationList = parameter.LoanApplicationCreditRuleEvaluationList;
            PaymentModeList = parameter.PaymentModeList;
            Amount = parameter.Amount;
            Quota = parameter.Quota;
            BankingAccounts = parameter.BankingAccounts;
            Term = parameter.Term;
            IsQuotaSectionVisible = parameter.IsQuotaSectionVisible;
            IsLoanOperationRefundAvailable = parameter.IsLoanOperationRefundAvailable;
            CustomerPeriodicity = parameter.CustomerPeriodicity;
            IsBankingAccountSectionVisible = parameter.IsBankingAccountSectionVisible;
            PaymentModeSelectedID = parameter.PaymentModeSelectedID;
            PaymentModeSelected = parameter.PaymentModeSelected;
            BankingAccountSelected = parameter.BankingAccountSelected;
            SelectedBankingAccountID = parameter.SelectedBankingAccountID;
            TermOrQuota = parameter.TermOrQuota;
            // These nullable amounts are read with .Value, so a missing amount throws from
            // Init(parameter) instead of showing zero.
            Principal = LoanApplication.LoanApplication_RequestAmount.Value;
            DisbursmentNetAmount = 	LoanApplicationAdditionalInfo.LoanApplicationAdditionalInfo_DisbursementNetAmount.Value;
            Charges = LoanApplicationAdditionalInfo.LoanApplicationAdditionalInfo_AdditionalFeesTotal.Value;
            LoanRefundAmount = LoanApplicationAdditionalInfo.LoanApplicationAdditionalInfo_LiquidatedLoanTotal.Value;
            AnticipatedInterestAmount = LoanApplicationAdditionalInfo.LoanApplicationAdditionalInfo_AnticipatedInterestInterestAmount.Value;

            // A null approval flag counts as 0, giving the "Enviar Solicitud" label. Only a value
            // of 1 gives "Aprobar".
            if ((LoanTypeOnlineServiceDefinition.LoanTypeOnlineServiceDefinition_AllowLoanApplicationOnlineApproval ?? 0) == 1)
            {
                this.ProcessButtonName = "Aprobar";
            }
            else
            {
                this.ProcessButtonName = "Enviar Solicitud";
            }
        }
    }
}
