/*
 * Drives a screen that pays a batch of pending service vouchers, funded either from a savings
 * account the user picks or from a loan quoted by the API, and it can also look up one service's
 * vouchers by lookup key and value. Init receives the voucher list and adds their totals into
 * Amount. Checking IsSavChecked loads the eligible savings accounts, and checking IsLoanChecked
 * requests a loan quote that fills TotalCharges, LoanMaximumAvailableAmount and the allowed term
 * range. Choices made in modal pages come back through MessagingCenter handlers that unsubscribe
 * themselves after the first message. ProcessPaymentTapCommandAsync re-quotes the loan when
 * needed, checks funds, asks for confirmation and then sends one ProcessPayment call per voucher.
 * Most async steps share the inherited IsBusy flag, so a step started while another is running
 * returns without doing anything.
 */
using ebank.Helpers.Validations;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using ebank.Views;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    /// <summary>
    /// Typed on List&lt;ServicePaymentResponseItem&gt; through the base class, which is the
    /// parameter type of the Init override at the end of the class.
    /// </summary>
    public class ServiceMultiplePaymentFavoritePaymentViewModel : BaseViewModel<List<ServicePaymentResponseItem>>
    {
        #region Commands
        /// <summary>
        /// Every command here is created once in the constructor; none is reassigned elsewhere in
        /// the class.
        /// </summary>
        public Command ServiceDefinitionSelectionCommand { get; set; }
        public Command SavingPaymentModeSelectedCommand { get; set; }
        public Command LoanPaymentModeSelectedCommand { get; set; }
        public Command ServiceDefinitionSearchCommand { get; set; }
        /// <summary>
        /// Wraps the same LoanPaymentModeSelectedCommandAsync as LoanPaymentModeSelectedCommand,
        /// and the Command wrapper discards the returned quote.
        /// </summary>
        public Command CalculateLoanMonthlyPaymentCommand { get; set; }
        /// <summary>
        /// Built as a Command&lt;decimal?&gt;, and LoadServiceAdditionalData hands this instance to
        /// each currency denomination item as its SelectedAmountCommand.
        /// </summary>
        public Command DenominationSelectedCommand { get; set; }
        public Command ValidateLookupValueCommand { get; set; }
        public Command FromSavingSelectionCommand { get; set; }
        public Command OnCloseInvoiceCommand { get; set; }
        public ICommand ProcessPaymentTapCommand { get; set; }
        public ICommand CancelTapCommand { get; set; }
        public Command ValidateLookupKeySelectedCommand { get; set; }
        public Command ValidateAmountCommand { get; set; }
        public Command ValidateTermCommand { get; set; }
        #endregion

        #region Members
        private readonly IApiDataService _ApiDataService;
        /// <summary>
        /// Updated by the ServicePaymentDefinitionSelected setter only when the chosen definition
        /// has a nonzero id, so a placeholder never overwrites it.
        /// </summary>
        private ValidatableObject<int?> _SelectedServiceDefinitionID;
        private ServicePaymentDefinition _ServicePaymentDefinitionSelected;
        private bool _IsFavorite;
        /// <summary>
        /// Starts as a placeholder account with id 0 and a prompt text in place of an account
        /// number; the public setter does not copy id 0 into FromSelectedAccountID.
        /// </summary>
        private SavingsAccountItem _FromSavingSelected;
        /// <summary>
        /// Set to -1 whenever loan mode is turned on (and at construction), and to 0 when it is
        /// turned off.
        /// </summary>
        private double _LoanHeightRequest;
        private bool _IsAmountSectionAvailable;
        private bool _IsMoneyDenominationsAvailable;
        /// <summary>
        /// Created in AddValidations with a not-selected rule; ProcessPaymentTapCommandAsync reads
        /// its value as the savings account to debit.
        /// </summary>
        private ValidatableObject<int?> _FromSelectedAccountID;
        private bool _IsLookupKeySelected;
        private String _LoanTermPeriodicityName;
        private String _TermPeriodicityLabel;
        /// <summary>
        /// Charges from the last successful loan quote; ValidatePayment adds them to Amount before
        /// comparing with the savings balance or the loan limit.
        /// </summary>
        private decimal _TotalCharges;
        private decimal _LoanPaymentPeriodicity;
        private ValidatableObject<string> _LookupValue;
        private ObservableCollection<ServicePaymentDefinitionLookupKey> _LookupKeys;
        private ObservableCollection<ServicePaymentDefinitionCurrencyDenomination> _CurrencyDenominations;
        /// <summary>
        /// Vouchers to pay, supplied by Init; each one becomes a separate ProcessPayment request.
        /// </summary>
        private List<ServicePaymentResponseItem> _PaymentServices;
        private ServicePaymentDefinitionLookupKey _LookupKeySelected;
        private ValidatableObject<int?> _LookupKeySelectedID;
        private double _PVHeightRequest;
        /// <summary>
        /// Vouchers found by ServiceDefinitionSearchCommandAsync for a single service lookup, which
        /// are separate from the batch in _PaymentServices.
        /// </summary>
        private ObservableCollection<ServicePaymentResponseItem> _PendingVouchers;
        private String _LOANTypeName;
        private decimal _LoanMaximumAvailableAmount;
        /// <summary>
        /// Holds the sum of the batch totals from Init, the first searched voucher's total, or a
        /// tapped denomination, whichever was written last.
        /// </summary>
        private ValidatableObject<decimal> _Amount;
        private bool _IsServicePaymentSelected;
        private List<ServicePaymentRecurringByCustomer> _FavoriteServices;
        private bool _HasPendingVouchers;
        /// <summary>
        /// Created without rules; the first successful loan quote adds a range rule from 1 to the
        /// quoted maximum term.
        /// </summary>
        private ValidatableObject<float?> _LoanTermPeriodicity;
        private bool _IsSavChecked;
        private bool _IsLoanChecked;
        private bool _IsPublicService;
        /// <summary>
        /// Capital balance of the savings account picked in the modal selection, used by
        /// ValidatePayment.
        /// </summary>
        private decimal _CapitalBalanceAmount;
        private Keyboard _LookupValueKeyboard;
        private bool _IsReadOnly;
        #endregion

        public bool IsFavorite
        {
            get
            {
                return this._IsFavorite;
            }
            set
            {
                this._IsFavorite = value;
                OnPropertyChanged(nameof(this.IsFavorite));
            }
        }
        /// <summary>
        /// Eligible savings accounts built by LoadSavingAccounts, which replaces the list with a
        /// new one; LoanPaymentModeSelectedCommandAsync empties it.
        /// </summary>
        public List<SavingsAccountItem> FromSavingsAccount { get; set; }
        public double LoanHeightRequest
        {
            get
            {
                return this._LoanHeightRequest;
            }
            set
            {
                this._LoanHeightRequest = value;
                OnPropertyChanged(nameof(this.LoanHeightRequest));
            }
        }
        public ValidatableObject<int?> FromSelectedAccountID
        {
            get
            {
                return this._FromSelectedAccountID;
            }
            set
            {
                this._FromSelectedAccountID = value;
                OnPropertyChanged(nameof(this.FromSelectedAccountID));
            }
        }
        public bool IsAmountSectionAvailable
        {
            get
            {
                // True only when a real lookup key is selected and the section flag is set, so the
                // IsLookupKeySelected setter also raises a change notification for this property.
                return this.IsLookupKeySelected && this._IsAmountSectionAvailable;
            }
            set
            {
                this._IsAmountSectionAvailable = value;
                OnPropertyChanged(nameof(this.IsAmountSectionAvailable));
            }
        }
        public bool IsMoneyDenominationsAvailable
        {
            get
            {
                return this._IsMoneyDenominationsAvailable;
            }
            set
            {
                this._IsMoneyDenominationsAvailable = value;
                OnPropertyChanged(nameof(this.IsMoneyDenominationsAvailable));
            }
        }
        public SavingsAccountItem FromSavingSelected
        {
            get
            {
                return this._FromSavingSelected;
            }
            set
            {
                this._FromSavingSelected = value;
                // Null and the placeholder with id 0 leave FromSelectedAccountID unchanged, while
                // a real account copies its id so the validated value tracks the selection.
                if (this._FromSavingSelected != null && this._FromSavingSelected.SAV_SavingsAccount_Id != 0)
                    this.FromSelectedAccountID.Value = this._FromSavingSelected.SAV_SavingsAccount_Id;
                OnPropertyChanged(nameof(this.FromSavingSelected));
                // Raised after the property change notification, and it can carry null when
                // LoanPaymentModeSelectedCommandAsync clears the selection.
                FromSavingSelectedItemChanged?.Invoke(this, this._FromSavingSelected);
            }
        }
        public event EventHandler<SavingsAccountItem> FromSavingSelectedItemChanged;
        /// <summary>
        /// Created empty in the constructor; the loan quote writes the maximum credit amount into
        /// it and LoadSavingAccounts writes its account list.
        /// </summary>
        public CustomerAccountsSummary CurrentUser { get; set; }
        public CustomerProfile CurrentCustomer { get; set; }
        public LoanTypeItem LoanTypeSelected { get; set; }
        public decimal LoanMaximumAvailableAmount_Value { get; set; }
        public bool IsLookupKeySelected
        {
            get
            {
                return this._IsLookupKeySelected;
            }
            set
            {
                this._IsLookupKeySelected = value;
                // IsAmountSectionAvailable is notified here because its getter reads this flag,
                // and IsMoneyDenominationsAvailable is refreshed at the same time.
                OnPropertyChanged(nameof(this.IsAmountSectionAvailable));
                OnPropertyChanged(nameof(this.IsMoneyDenominationsAvailable));
                OnPropertyChanged(nameof(this.IsLookupKeySelected));
            }
        }
        public List<SavingAccountTypeItem> SavingTypes { get; set; }
        public String LoanTermPeriodicityName
        {
            get
            {
                // Only the suffix is stored: a stored value X is read back as the fixed prefix
                // followed by X, and a null value gives just the prefix with its trailing space.
                return "Calcular Cuota " + this._LoanTermPeriodicityName;
            }
            set
            {
                this._LoanTermPeriodicityName = value;
                OnPropertyChanged(nameof(this.LoanTermPeriodicityName));
            }
        }
        public String TermPeriodicityLabel
        {
            get
            {
                // Same pattern as LoanTermPeriodicityName: the stored suffix comes after the fixed
                // prefix, and both are set from the same quote field.
                return "Plazo " + this._TermPeriodicityLabel;
            }
            set
            {
                this._TermPeriodicityLabel = value;
                OnPropertyChanged(nameof(this.TermPeriodicityLabel));
            }
        }
        public decimal TotalCharges
        {
            get
            {
                return this._TotalCharges;
            }
            set
            {
                this._TotalCharges = value;
                OnPropertyChanged(nameof(this.TotalCharges));
            }
        }
        public decimal LoanPaymentPeriodicity
        {
            get
            {
                return this._LoanPaymentPeriodicity;
            }
            set
            {
                this._LoanPaymentPeriodicity = value;
                OnPropertyChanged(nameof(this.LoanPaymentPeriodicity));
            }
        }
        public ValidatableObject<string> LookupValue
        {
            get
            {
                return this._LookupValue;
            }
            set
            {
                this._LookupValue = value;
                OnPropertyChanged(nameof(this.LookupValue));
            }
        }
        public ObservableCollection<ServicePaymentDefinitionLookupKey> LookupKeys
        {
            get
            {
                return this._LookupKeys;
            }
            set
            {
                this._LookupKeys = value;
                OnPropertyChanged(nameof(this.LookupKeys));
            }
        }
        public ObservableCollection<ServicePaymentDefinitionCurrencyDenomination> CurrencyDenominations
        {
            get
            {
                return this._CurrencyDenominations;
            }
            set
            {
                this._CurrencyDenominations = value;
                OnPropertyChanged(nameof(this.CurrencyDenominations));
            }
        }
        public List<ServicePaymentResponseItem> PaymentServices
        {
            get
            {
                return this._PaymentServices;
            }
            set
            {
                this._PaymentServices = value;
                OnPropertyChanged(nameof(this.PaymentServices));
            }
        }
        public ServicePaymentDefinitionLookupKey LookupKeySelected
        {
            get
            {
                return this._LookupKeySelected;
            }
            set
            {
                this._LookupKeySelected = value;
                // A non-null key copies its id into the validated LookupKeySelectedID and counts
                // as chosen only when that id is nonzero. Null resets the id to 0 but leaves
                // IsLookupKeySelected as it was. This setter reads LookupKeySelectedID, so it must
                // not run before AddValidations.
                if (value != null)
                {
                    this.LookupKeySelectedID.Value = value.ESRV_ServicePaymentDefinitionLookupKey_Id;
                    this.IsLookupKeySelected = value.ESRV_ServicePaymentDefinitionLookupKey_Id != 0;
                }
                else
                {
                    this.LookupKeySelectedID.Value = 0;
                }
                OnPropertyChanged(nameof(this.LookupKeySelected));
            }
        }
        public ValidatableObject<int?> LookupKeySelectedID
        {
            get
            {
                return this._LookupKeySelectedID;
            }
            set
            {
                this._LookupKeySelectedID = value;
                OnPropertyChanged(nameof(this.LookupKeySelectedID));
            }
        }
        public double PVHeightRequest
        {
            get
            {
                return this._PVHeightRequest;
            }
            set
            {
                this._PVHeightRequest = value;
                OnPropertyChanged(nameof(this.PVHeightRequest));
            }
        }
        public ObservableCollection<ServicePaymentResponseItem> PendingVouchers
        {
            get
            {
                return this._PendingVouchers;
            }
            set
            {
                this._PendingVouchers = value;
                if (this._PendingVouchers != null)
                    this.PVHeightRequest = 180 * this._PendingVouchers.Count;
                OnPropertyChanged(nameof(this.PendingVouchers));
            }
        }
        public String LOANTypeName
        {
            get
            {
                return this._LOANTypeName;
            }
            set
            {
                this._LOANTypeName = value;
                OnPropertyChanged(nameof(this.LOANTypeName));
            }
        }
        public decimal LoanMaximumAvailableAmount
        {
            get
            {
                return this._LoanMaximumAvailableAmount;
            }
            set
            {
                this._LoanMaximumAvailableAmount = value;
                OnPropertyChanged(nameof(this.LoanMaximumAvailableAmount));
            }
        }
        public List<ServicePaymentRecurringByCustomer> FavoriteServices
        {
            get
            {
                return this._FavoriteServices;
            }
            set
            {
                this._FavoriteServices = value;
                OnPropertyChanged(nameof(this.FavoriteServices));
            }
        }

        #region Constructors

        /// <summary>
        /// Order matters here: the placeholder selections are written to backing fields instead of
        /// properties because setters such as LookupKeySelected read validated objects that only
        /// exist after AddValidations runs.
        /// </summary>
        public ServiceMultiplePaymentFavoritePaymentViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, Acr.UserDialogs.IUserDialogs dialogs, DataBase.IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            this._IsServicePaymentSelected = false;
            this._IsMoneyDenominationsAvailable = false;
            // Starts at -1, the same value IsLoanChecked writes when loan mode is turned on.
            LoanHeightRequest = -1;

            SavingTypes = new List<SavingAccountTypeItem>();
            FromSavingsAccount = new List<SavingsAccountItem>();
            this._PendingVouchers = new ObservableCollection<ServicePaymentResponseItem>();
            this._LookupKeys = new ObservableCollection<ServicePaymentDefinitionLookupKey>();
            // Placeholder key with id 0 whose label is the search-type prompt; it stays in place
            // until a real key is chosen.
            this._LookupKeySelected = new ServicePaymentDefinitionLookupKey { ESRV_ServicePaymentDefinitionLookupKey_Id = 0, ServicePaymentDefinitionLookupKey_CustomerLabel = "SELECCIONE TIPO DE BÚSQUEDA" };

            ServiceDefinitionSearchCommand = new Command(async () => await ServiceDefinitionSearchCommandAsync());
            SavingPaymentModeSelectedCommand = new Command(async () => await SavingPaymentModeSelectedCommandAsync());
            LoanPaymentModeSelectedCommand = new Command(async () => await LoanPaymentModeSelectedCommandAsync());

            this._ApiDataService = apiDataService;
            this._SelectedServiceDefinitionID = new ValidatableObject<int?>();
            // Starts the selected definition id at 0 rather than leaving it null.
            this._SelectedServiceDefinitionID.Value = 0;
            // Placeholder definition with id 0; ServiceDefinitionSelectionCommandAction filters id
            // 0 out of the list it offers.
            this._ServicePaymentDefinitionSelected = new ServicePaymentDefinition { ESRV_ServicePaymentDefinition_Id = 0, ServicePaymentDefinition_Name = "SELECCIONE SERVICIO A PAGAR" };

            this._FromSavingSelected = new SavingsAccountItem { SAV_SavingsAccount_Id = 0, SavingsAccount_Number = "SELECCIONE CUENTA DE AHORRO" };
            this._LookupKeys = new ObservableCollection<ServicePaymentDefinitionLookupKey>();

            ProcessPaymentTapCommand = new Command(async () => await ProcessPaymentTapCommandAsync());
            CancelTapCommand = new Command(async () => await CancelTapCommandAsync());
            ValidateAmountCommand = new Command(async () => await ValidateAmountCommandAction());
            ValidateTermCommand = new Command(async () => await ValidateTermCommandAction());
            ValidateLookupKeySelectedCommand = new Command(async () => await ValidateLookupKeySelectedCommandAction());
            ServiceDefinitionSelectionCommand = new Command(async () => await ServiceDefinitionSelectionCommandAction());
            this.CalculateLoanMonthlyPaymentCommand = new Command(async () => await LoanPaymentModeSelectedCommandAsync());
            this.FromSavingSelectionCommand = new Command(async () => await FromSavingSelectionCommandAction());
            this.DenominationSelectedCommand = new Command<decimal?>(async obj => await DenominationSelectedCommandAction(obj));
            this.ValidateLookupValueCommand = new Command(async () => await ValidateLookupValueCommandAction());
            this.CurrencyDenominations = new ObservableCollection<ServicePaymentDefinitionCurrencyDenomination>();
            this.OnCloseInvoiceCommand = new Command(async () => await this.OnCloseInvoiceCommandAction());
            _LookupValueKeyboard = Keyboard.Plain;

            // Creates LookupValue, Amount, FromSelectedAccountID, LookupKeySelectedID and
            // LoanTermPeriodicity, so any code that reads one of them needs this call to have run
            // first.
            AddValidations();
            this._PaymentServices = new List<ServicePaymentResponseItem>();
            this._FavoriteServices = new List<ServicePaymentRecurringByCustomer>();
            this.CurrentUser = new CustomerAccountsSummary();
            this.CurrentCustomer = new CustomerProfile();
            this.LoanTypeSelected = new LoanTypeItem();
        }
        #endregion

        /// <summary>
        /// Closes every open popup before navigating back, so the back step starts from a page with
        /// no popup left on top of it.
        /// </summary>
        private async Task OnCloseInvoiceCommandAction()
        {
            await PopupNavigation.Instance.PopAllAsync(true);
            await this.NavService.GoBack();
        }

        private async Task ValidateLookupValueCommandAction()
        {
            this.ValidateLookupKeyValue();
        }

        /// <summary>
        /// Checks the raw LookupValue text instead of running its validation rules, and shows an
        /// alert when it is null or empty; ServiceDefinitionSearchCommandAsync stops on a false
        /// result before calling the API.
        /// </summary>
        private bool ValidateLookupKeyValue()
        {
            bool result = true;
            if (string.IsNullOrEmpty(this.LookupValue.Value))
            {
                result = false;
                this.Dialogs.Alert("Número de Servicio Requerido");
            }
            return result;
        }
        /// <summary>
        /// Runs when a denomination's SelectedAmountCommand fires; a null amount becomes 0, which
        /// is below the minimum of 1 set on Amount in AddValidations.
        /// </summary>
        private async Task DenominationSelectedCommandAction(decimal? obj)
        {
            this.Amount.Value = obj ?? 0;
        }
        private async Task ValidateTermCommandAction()
        {
            this.LoanTermPeriodicity.Validate();
        }
        /// <summary>
        /// Opens the savings account picker. The chosen account arrives through a one-shot
        /// MessagingCenter subscription, not through the navigation call.
        /// </summary>
        private async Task FromSavingSelectionCommandAction()
        {
            if (this.IsBusy)
                return;
            // Subscribing before the modal opens ensures the handler is registered when the picker
            // sends its message; the handler removes itself after the first message, so it handles
            // a single selection.
            MessagingCenter.Subscribe<ServiceMultiplePaymentFavoritePaymentViewModel, SavingsAccountItem>(
            this,
            "SavingSelection",
            async (sender, obj) =>
            {
                this.FromSavingSelected = obj;
                // The balance is copied at selection time, and ValidatePayment compares against
                // this copy.
                this.CapitalBalanceAmount = this.FromSavingSelected.SavingsAccount_CapitalBalance;
                MessagingCenter.Unsubscribe<ServiceMultiplePaymentFavoritePaymentViewModel, SavingsAccountItem>(this, "SavingSelection");
            });
            {
                // A copy of FromSavingsAccount is passed, so the modal works on its own list
                // instance.
                SavingSelectionTypeBase parameter = new SavingSelectionTypeBase()
                {
                    Items = new List<SavingsAccountItem>(this.FromSavingsAccount),
                    ProcessType = SavingModalSelectionType.ServiceFavoriteMultiplePayment
                };

                await NavService.NavigateModalTo<SavingAccountSelectionViewModel, SavingSelectionTypeBase>(parameter);
            }
        }

        /// <summary>
        /// Requests a loan quote for Amount and the current term, and returns it. It returns null
        /// when busy, when Amount or the term fails validation, when the call throws, or when
        /// nothing came back. ProcessPaymentTapCommandAsync relies on that null to decide whether
        /// loan funding is possible.
        /// </summary>
        private async Task<PublicServicePaymentAppResponse> LoanPaymentModeSelectedCommandAsync()
        {
            if (IsBusy)
                return null;

            // Amount is validated first; if it fails, the term validation does not run because of
            // the short-circuit.
            if (!Amount.Validate() || !LoanTermPeriodicity.Validate())
            {
                return null;
            }

            IsBusy = true;
            // Switching to loan funding discards any savings choice: the account list is emptied,
            // the selection goes to null (raising FromSavingSelectedItemChanged with null), and
            // the validated id is reset to 0.
            FromSavingsAccount.Clear();
            FromSavingSelected = null;
            FromSelectedAccountID.Value = 0;

            PublicServicePaymentAppResponse response = null;
            try
            {
                using (Dialogs.Loading("Cargando Disponible de Crédito..."))
                {
                    AnalyticsService.TrackEvent("Cargando Disponible de Crédito para pago de servicios públicos", new Dictionary<string, string> { { "Method", "ViewModel.LoanPaymentModeSelectedCommandAsync()" } });

                    var request = new PublicServicePaymentAppRequest()
                    {
                        TransactionAmount = Amount.Value,
                        LoanTermPeriodicity = LoanTermPeriodicity.Value == 0 ? null : LoanTermPeriodicity.Value
                    };

                    response = await _ApiDataService.CalculateLoanPayment(request);
                }
            }
            catch (Exception e)
            {
                AnalyticsService.TrackError(e, new Dictionary<string, string> { { "Method", "ViewModel.LoanPaymentModeSelectedCommandAsync()" } });
            }
            finally
            {
                IsBusy = false;
            }

            if (response == null)
                return null;

            if (response.SessionTag.IsSuccessFull)
            {
                this.LOANTypeName = response.LOANTypeName;
                this.LoanTypeSelected = new LoanTypeItem { LOAN_LoanType_Id = response.LOAN_LoanType_Id, TypeName = response.LOANTypeName };
                // Both the display and the value field of CurrentUser receive the same maximum
                // amount.
                this.CurrentUser.CreditsAccount_MaxAmount = response.LoanMaximumAvailableAmount;
                this.CurrentUser.CreditsAccount_MaxAmount_Value = response.LoanMaximumAvailableAmount;
                this.LoanMaximumAvailableAmount = response.LoanMaximumAvailableAmount;
                this.TotalCharges = response.TotalCharges;
                this.LoanPaymentPeriodicity = response.LoanPaymentPeriodicity;
                this.LoanTermPeriodicityName = response.LoanTermPeriodicity;
                this.TermPeriodicityLabel = response.LoanTermPeriodicity;
                // The range rule is added only on the first successful quote, when no rule exists
                // yet. A quoted maximum of 36, for example, sets the term to 36 and allows 1 to
                // 36. Later quotes keep that first maximum and leave the user's term alone.
                if (this.LoanTermPeriodicity.Validations.Count == 0)
                {
                    this.LoanTermPeriodicity.Value = (float)response.LoanMaxTermPeriodicity;
                    this.LoanTermPeriodicity.Validations.Add(new IsValidRangeRule<float?>()
                    {
                        MinFloatValue = 1,
                        MaxFloatValue = (float)response.LoanMaxTermPeriodicity,
                        Type = NumberType.Amount
                    });
                }
            }
            else
            {
                await ShowMessageAsync(response?.SessionTag);
                // A failed quote that carries validation messages unchecks both funding modes, and
                // unchecking loan mode also sets LoanHeightRequest to 0 through its setter.
                if (response?.SessionTag.Validations != null && response.SessionTag.Validations.Count > 0)
                {
                    this.IsLoanChecked = false;
                    this.IsSavChecked = false;
                }
            }

            return response;
        }

        /// <summary>
        /// Account types must load before accounts because LoadSavingAccounts joins against
        /// SavingTypes. Each call clears IsBusy in its finally block, so the second call is not
        /// skipped by its busy check.
        /// </summary>
        private async Task SavingPaymentModeSelectedCommandAsync()
        {
            await this.LoadSavingsAccountTypes();
            await this.LoadSavingAccounts();
        }

        /// <summary>
        /// Looks up the pending vouchers of the selected service using the chosen lookup key and
        /// the typed value. On success it fills PendingVouchers and puts the first voucher's total
        /// into Amount.
        /// </summary>
        private async Task ServiceDefinitionSearchCommandAsync()
        {
            if (IsBusy)
                return;

            // The key is checked first; the value check, which shows an alert, runs only after the
            // key passes.
            if (!ValidateLookupKey() || !ValidateLookupKeyValue())
            {
                return;
            }

            IsBusy = true;
            PublicServicePaymentAppResponse response = null;
            try
            {
                // The animation is removed in the finally block, so it also disappears when the
                // request throws.
                await ShowLottie();
                AnalyticsService.TrackEvent("Buscando Recibos Pendiente", new Dictionary<string, string> { { "Method", "ViewModel.ServiceDefinitionSearchCommandAsync()" } });

                var request = new PublicServicePaymentAppRequest()
                {
                    ESRV_ServicePaymentDefinition_Id = ServicePaymentDefinitionSelected.ESRV_ServicePaymentDefinition_Id.Value,
                    ESRV_ServicePaymentDefinitionLookupKey_Id = LookupKeySelected.ESRV_ServicePaymentDefinitionLookupKey_Id.Value,
                    LookupValue = LookupValue.Value,
                    ProgrammingAlias = ServicePaymentDefinitionSelected.ProgrammingAlias
                };
                response = await _ApiDataService.GetPendingVouchers(request);
            }
            catch (Exception e)
            {
                AnalyticsService.TrackError(e, new Dictionary<string, string> { { "Method", "ViewModel.ServiceDefinitionSearchCommandAsync()" } });

            }
            finally
            {
                IsBusy = false;
                await RemoveLottieAsync();
            }
            // Reset before the response is inspected, so a failed or empty search leaves no
            // pending flag from an earlier search.
            this.HasPendingVouchers = false;
            if (response == null)
                return;
            if (!response.SessionTag.IsSuccessFull)
            {
                await ShowMessageAsync(response?.SessionTag);
            }
            else if (response?.Vouchers?.ESRV_BNCR_PendingVoucherResponseItemList != null)
            {
                // Assigning a new collection through the property also recomputes PVHeightRequest
                // from the voucher count.
                this.PendingVouchers = new ObservableCollection<ServicePaymentResponseItem>(response.Vouchers.ESRV_BNCR_PendingVoucherResponseItemList);
                if (this.PendingVouchers.Count > 0)
                {
                    this.HasPendingVouchers = true;

                    if (this.PendingVouchers.Count > 1)
                        this.Dialogs.Alert("Tiene más de un recibo pendiente, solo se cancelará del más antiguo al más nuevo por transacción");

                    // Only the first voucher's total goes into Amount, and a null total becomes 0.
                    this.Amount.Value = this.PendingVouchers[0].BNCR_PendingVoucherResponseItem_TotalAmount ?? 0;
                }
            }
            else
            {
                await this.Dialogs.AlertAsync("No se encontraron recibos pendientes");
            }
        }

        private async Task ValidateLookupKeySelectedCommandAction()
        {
            this.ValidateLookupKey();
        }

        /// <summary>
        /// Runs the not-selected rule on the lookup key id; unlike ValidateLookupKeyValue, it shows
        /// no alert of its own.
        /// </summary>
        private bool ValidateLookupKey() => this._LookupKeySelectedID.Validate();

        private async Task ValidateAmountCommandAction()
        {
            this.ValidateAmount();
        }

        /// <summary>
        /// Runs the Amount rules created in AddValidations, which set a range of 1 to
        /// decimal.MaxValue.
        /// </summary>
        private bool ValidateAmount(bool pvbCalculate = true) => this._Amount.Validate();
        #region Properties
        public ServicePaymentDefinition ServicePaymentDefinitionSelected
        {
            get
            {
                return this._ServicePaymentDefinitionSelected;
            }
            set
            {
                this._ServicePaymentDefinitionSelected = value;
                // Null and the placeholder with id 0 still replace the stored definition, but they
                // leave SelectedServiceDefinitionID at its last real id.
                if (this._ServicePaymentDefinitionSelected != null)
                {
                    if (this._ServicePaymentDefinitionSelected.ESRV_ServicePaymentDefinition_Id != 0)
                        this.SelectedServiceDefinitionID.Value = this._ServicePaymentDefinitionSelected.ESRV_ServicePaymentDefinition_Id;
                }
                OnPropertyChanged(nameof(this.ServicePaymentDefinitionSelected));
            }
        }
        public bool IsServicePaymentSelected
        {
            get
            {
                return this._IsServicePaymentSelected;
            }
            set
            {
                this._IsServicePaymentSelected = value;
                OnPropertyChanged(nameof(this.IsServicePaymentSelected));
            }
        }
        public bool HasPendingVouchers
        {
            get
            {
                return this._HasPendingVouchers;
            }
            set
            {
                this._HasPendingVouchers = value;
                OnPropertyChanged(nameof(this.HasPendingVouchers));
            }
        }
        public ValidatableObject<float?> LoanTermPeriodicity
        {
            get
            {
                return this._LoanTermPeriodicity;
            }
            set
            {
                this._LoanTermPeriodicity = value;
                OnPropertyChanged(nameof(this.LoanTermPeriodicity));
            }
        }

        public ValidatableObject<decimal> Amount
        {
            get
            {
                return this._Amount;
            }
            set
            {
                this._Amount = value;
                OnPropertyChanged(nameof(this.Amount));
            }
        }
        public ValidatableObject<int?> SelectedServiceDefinitionID
        {
            get
            {
                return this._SelectedServiceDefinitionID;
            }
            set
            {
                this._SelectedServiceDefinitionID = value;
                OnPropertyChanged(nameof(this.SelectedServiceDefinitionID));
            }
        }
        public bool IsSavChecked
        {
            get
            {
                return this._IsSavChecked;
            }
            set
            {
                this._IsSavChecked = value;
                // Only turning savings mode on loads types and accounts. Execute starts the async
                // load and returns without waiting for it to finish.
                if (this._IsSavChecked == true)
                {
                    SavingPaymentModeSelectedCommand.Execute(null);
                }
                OnPropertyChanged(nameof(this.IsSavChecked));
            }
        }
        public bool IsLoanChecked
        {
            get
            {
                return this._IsLoanChecked;
            }
            set
            {
                this._IsLoanChecked = value;
                // Turning loan mode on restores height -1 and starts a quote without awaiting it;
                // turning it off collapses the height to 0.
                if (this._IsLoanChecked == true)
                {
                    this.LoanHeightRequest = -1;
                    LoanPaymentModeSelectedCommand.Execute(null);
                }
                else
                {
                    this.LoanHeightRequest = 0;
                }
                OnPropertyChanged(nameof(IsLoanChecked));
            }
        }
        public bool IsPublicService
        {
            get
            {
                return this._IsPublicService;
            }
            set
            {
                this._IsPublicService = value;
                OnPropertyChanged(nameof(this.IsPublicService));
            }
        }

        /// <summary>
        /// Clears the previous service state, then lets the user pick a service in a modal page.
        /// The pick comes back through a one-shot MessagingCenter handler that loads that service's
        /// lookup keys and denominations.
        /// </summary>
        private async Task ServiceDefinitionSelectionCommandAction()
        {
            if (IsBusy)
                return;

            // Resets vouchers, amount and the amount section, so nothing from the previous service
            // remains while the picker is open.
            this.PendingVouchers = new ObservableCollection<ServicePaymentResponseItem>();
            this.IsPublicService = false;
            this.IsAmountSectionAvailable = false;
            this.Amount.Value = 0;

            MessagingCenter.Subscribe<ServiceMultiplePaymentFavoritePaymentViewModel, ServicePaymentDefinition>(
            this,
            "ServiceSelection",
            async (sender, obj) =>
            {
                this.ServicePaymentDefinitionSelected = obj;
                if (obj != null)
                {
                    this.IsServicePaymentSelected = true;
                    await this.LoadServiceAdditionalData(obj);
                    // IsPublicService is false only for the recharge alias that
                    // LoadServiceAdditionalData also treats specially.
                    this.IsPublicService = obj.ProgrammingAlias != "TELEDOLAR_RECHARGE";

                    // When no denominations were loaded, this block ends with IsReadOnly false and
                    // the denominations panel hidden. When denominations were loaded, it is
                    // skipped, so the read-only state set by LoadServiceAdditionalData stays.
                    if (!this.IsMoneyDenominationsAvailable)
                    {
                        this.IsReadOnly = this.IsPublicService;
                        this.IsMoneyDenominationsAvailable = false;
                        this.IsReadOnly = false;
                    }
                }
                else
                {
                    this.IsServicePaymentSelected = false;
                    this.IsPublicService = false;
                    this.IsReadOnly = false;
                    this.IsMoneyDenominationsAvailable = false;
                }

                MessagingCenter.Unsubscribe<ServiceMultiplePaymentFavoritePaymentViewModel, ServicePaymentDefinition>(this, "ServiceSelection");
            });

            // ServicePaymentData must already hold a response with a Services list, because it is
            // read here; entries with id 0 are left out.
            await NavService.NavigateModalTo<ServicePaymentDefinitionSelectionViewModel, List<ServicePaymentDefinition>>(ServicePaymentData.Services.Where(x => x.ESRV_ServicePaymentDefinition_Id != 0).ToList());
        }

        private async Task CancelTapCommandAsync()
        {
            await NavService.GoBack();
        }
        public decimal CapitalBalanceAmount
        {
            get
            {
                return this._CapitalBalanceAmount;
            }
            set
            {
                this._CapitalBalanceAmount = value;
                OnPropertyChanged(nameof(this.CapitalBalanceAmount));
            }
        }
        public Xamarin.Forms.Keyboard LookupValueKeyboard
        {
            get
            {
                return this._LookupValueKeyboard;
            }
            set
            {
                this._LookupValueKeyboard = value;
                this.OnPropertyChanged(nameof(this.LookupValueKeyboard));
            }
        }
        /// <summary>
        /// Creates the validated fields with their rules: text required for LookupValue, a range of
        /// 1 to decimal.MaxValue for Amount, and not-selected rules for both ids.
        /// </summary>
        private void AddValidations()
        {
            this._LookupValue = new ValidatableObject<string>();
            _LookupValue.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Número de Servicio es requerido" });

            _Amount = new ValidatableObject<decimal>();
            _Amount.Validations.Add(new IsValidRangeRule<decimal>() { MinValue = 1, MaxValue = decimal.MaxValue, Type = NumberType.Amount });

            _FromSelectedAccountID = new ValidatableObject<int?>();
            _FromSelectedAccountID.Validations.Add(new IsNotSelectedRule<int?> { ValidationMessage = "Cuenta de ahorro requerida" });

            this._LookupKeySelectedID = new ValidatableObject<int?>();
            this._LookupKeySelectedID.Validations.Add(new IsNotSelectedRule<int?> { ValidationMessage = "Tipo de Búsqueda Requerida" });

            // Assigned through the property, unlike the other fields, and left without rules until
            // the first successful loan quote adds one.
            this.LoanTermPeriodicity = new ValidatableObject<float?>();
        }

        /// <summary>
        /// Pays every voucher in PaymentServices after validation and a confirmation dialog,
        /// funding each request from the savings account or from the loan quote.
        /// </summary>
        private async Task ProcessPaymentTapCommandAsync()
        {
            List<Task> tasks = new List<Task>();
            PublicServicePaymentAppResponse loanResponse = null;
            // In loan mode a fresh quote is fetched first, and its loan type, monthly payment and
            // charges go into every request. If the quote fails and savings mode is off, there is
            // no funding source, so the method stops; with savings mode on it continues.
            if (this.IsLoanChecked)
            {
                loanResponse = await LoanPaymentModeSelectedCommandAsync();
                await Task.WhenAll();
                if (loanResponse == null && !this.IsSavChecked)
                    return;
            }

            // Checked after the quote, which has already cleared IsBusy in its own finally block.
            if (IsBusy)
                return;

            IsBusy = true;
            PublicServicePaymentAppResponse response = null;
            try
            {
                if (ValidatePayment())
                {
                    AnalyticsService.TrackEvent("Procesando Pago de servicios publicos", new Dictionary<string, string> { { "Method", "ViewModel.ProcessPaymentTapCommandAsync()" } });

                    bool confirmed = await Dialogs.ConfirmAsync(new Acr.UserDialogs.ConfirmConfig()
                    {
                        CancelText = "Cancelar",
                        Message = "¿Esta seguro que desea procesar los pagos?",
                        OkText = "Confirmar"
                    });

                    // Declining clears IsBusy and returns; the finally block clears it as well.
                    if (!confirmed)
                    {
                        IsBusy = false;
                        return;
                    }

                    using (Dialogs.Loading("Procesando Pago..."))
                    {
                        // Vouchers are paid one at a time in list order. A declined payment shows
                        // its message and the loop moves on to the next voucher, while an
                        // exception stops the remaining vouchers and goes to the catch below.
                        foreach (var voucher in this.PaymentServices)
                        {
                            var request = new PublicServicePaymentAppRequest()
                            {
                                ESRV_ServicePaymentDefinition_Id = voucher.ESRV_ServicePaymentDefinition_Id,
                                ESRV_ServicePaymentDefinitionLookupKey_Id = voucher.ESRV_ServicePaymentDefinitionLookupKey_Id,
                                LookupValue = voucher.LookupValue,
                                TransactionAmount = voucher.BNCR_PendingVoucherResponseItem_TotalAmount.Value,
                                ProgrammingAlias = voucher.ProgrammingAlias
                            };

                            // Savings funding takes precedence when both modes are checked. In the
                            // loan branch, loanResponse is non-null: with savings off, a null
                            // quote has already returned, and ValidatePayment requires one of the
                            // two modes.
                            if (this.IsSavChecked)
                            {
                                request.SAV_SavingsAccount_Id = _FromSelectedAccountID.Value.Value;
                            }
                            else
                            {
                                request.LOAN_LoanType_Id = loanResponse.LOAN_LoanType_Id;
                                request.LoanTermPeriodicity = _LoanTermPeriodicity.Value;
                                request.LoanMonthlyPayment = loanResponse.LoanMonthlyPayment;
                                request.AutomaticCharges = loanResponse.AutomaticCharges;
                            }

                            // Each request names exactly one voucher id, matching the
                            // one-request-per-voucher loop.
                            request.ESRV_BNCR_PendingVoucherResponseItemPaymentList = new List<long>() { voucher.ESRV_BNCR_PendingVoucherResponseItem_Id.Value };
                            response = await _ApiDataService.ProcessPayment(request);

                            if (response.SessionTag.IsSuccessFull)
                            {
                                // Any successful payment clears the pending flag, even when later
                                // vouchers in the loop fail.
                                this.HasPendingVouchers = false;
                                await this.Dialogs.AlertAsync("Pago Procesado con éxito");
                            }
                            else
                            {
                                await ShowMessageAsync(response?.SessionTag);
                            }
                        }
                    }



                }
            }
            catch (Exception e)
            {
                AnalyticsService.TrackError(e, new Dictionary<string, string> { { "Method", "ViewModel.ProcessPaymentTapCommandAsync()" } });
                // When an exception interrupts the loop, some vouchers may already be paid, so the
                // alert tells the user to check their movements before retrying.
                await Dialogs.AlertAsync("No se pudo confirmar el pago, verifique sus movimientos antes de intentarlo nuevamente", null, null);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Checks, in order, that a funding mode is chosen, that Amount passes its rules, and that
        /// the chosen source covers Amount plus TotalCharges, showing an alert at the first
        /// failure.
        /// </summary>
        private bool ValidatePayment()
        {
            bool result = true;
            if (!IsSavChecked && !IsLoanChecked)
            {
                this.Dialogs.Alert("Debe seleccionar una forma de pago disponible...");
                return false;
            }
            if (!Amount.Validate())
            {
                this.Dialogs.Alert("Monto Requerido...");
                return false;
            }
            // The comparison is strict: with a balance of 100, an amount of 95 and charges of 10,
            // 105 exceeds 100 and the payment is rejected, while a total of exactly 100 passes.
            if (this.IsSavChecked && this.CapitalBalanceAmount < (Amount.Value + this.TotalCharges))
            {
                this.Dialogs.Alert("Fondos en cuenta de ahorros insuficientes...");
                return false;
            }
            // Applies the same sum to the loan limit, and when both modes are checked both checks
            // must pass.
            if (this.IsLoanChecked && this.LoanMaximumAvailableAmount < (Amount.Value + this.TotalCharges))
            {
                this.Dialogs.Alert("Monto disponible de crédito insuficiente...");
                return false;
            }

            return result;
        }

        public bool IsReadOnly
        {
            get
            {
                return this._IsReadOnly;
            }
            set
            {
                this._IsReadOnly = value;
                this.OnPropertyChanged(nameof(this.IsReadOnly));
            }
        }

        /// <summary>
        /// Fills ServicePaymentData, which is the source of the service list that
        /// ServiceDefinitionSelectionCommandAction offers.
        /// </summary>
        private async Task LoadServices()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                using (Dialogs.Loading("Obteniendo Servicios..."))
                {
                    AnalyticsService.TrackEvent("Cargando Tipos de Servicios", new Dictionary<string, string> { { "Method", "ViewModel.LoadServices()" } });

                    var request = new BaseRequest();
                    this.ServicePaymentData = await _ApiDataService.GetServicePaymentDefinitions(request);
                }
            }
            catch (Exception e)
            {
                AnalyticsService.TrackError(e, new Dictionary<string, string> { { "Method", "ViewModel.LoadServices()" } });
            }
            finally
            {
                IsBusy = false;
            }

            // Read after the try block; if the call threw, ServicePaymentData keeps whatever value
            // it held before.
            if (!this.ServicePaymentData.SessionTag.IsSuccessFull)
            {
                this.Dialogs.Alert(this.ServicePaymentData.SessionTag.Message);
            }
        }
        /// <summary>
        /// Fetches the lookup keys for the chosen service, and for the recharge alias also its
        /// currency denominations. The result switches the screen between free amount entry and
        /// denomination buttons.
        /// </summary>
        private async Task LoadServiceAdditionalData(ServicePaymentDefinition servicePaymentDefinition)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            PublicServicePaymentAppResponse response = null;
            // Cleared up front; only the recharge branch below sets it again.
            this.HasPendingVouchers = false;
            try
            {
                AnalyticsService.TrackEvent("Cargando Datos Adicionales del tipo de servicio", new Dictionary<string, string> { { "Method", "ViewModel.LoadServiceAdditionalData()" } });
                var request = new PublicServicePaymentAppRequest()
                {
                    ESRV_ServicePaymentDefinition_Id = servicePaymentDefinition.ESRV_ServicePaymentDefinition_Id.Value
                };
                response = await _ApiDataService.GetServicePaymentAdditionalData(request);
            }
            catch (Exception e)
            {
                AnalyticsService.TrackError(e, new Dictionary<string, string> { { "Method", "ViewModel.LoadServiceAdditionalData()" } });
            }
            finally
            {
                IsBusy = false;
            }
            // These run whether or not the call succeeded: the amount section is offered by
            // default, and denominations stay hidden unless a successful recharge response
            // includes some.
            this.IsAmountSectionAvailable = true;
            this.IsMoneyDenominationsAvailable = false;
            if (response == null)
                return;
            if (response.SessionTag.IsSuccessFull)
            {
                this.LookupKeys = new ObservableCollection<ServicePaymentDefinitionLookupKey>(response.LookupKeys);
                this.CurrencyDenominations.Clear();
                // Every service resets the lookup keyboard to plain text, and only the recharge
                // alias switches it to numeric.
                LookupValueKeyboard = Keyboard.Plain;
                if (servicePaymentDefinition.ProgrammingAlias == "TELEDOLAR_RECHARGE")
                {
                    LookupValueKeyboard = Keyboard.Numeric;
                    this.CurrencyDenominations = new ObservableCollection<ServicePaymentDefinitionCurrencyDenomination>(response.CurrencyDenomitations);

                    // With denominations present, the free amount section is hidden, the
                    // denomination buttons are shown and the amount is read-only. Each item is
                    // wired to DenominationSelectedCommand, so tapping one writes its amount into
                    // Amount.
                    if (this.CurrencyDenominations.Count > 0)
                    {
                        this.IsAmountSectionAvailable = false;
                        this.IsMoneyDenominationsAvailable = true;
                        this.IsReadOnly = true;
                        foreach (var item in this.CurrencyDenominations)
                        {
                            item.SelectedAmountCommand = this.DenominationSelectedCommand;
                        }
                    }

                    // For this alias the pending flag is set without any voucher search.
                    this.HasPendingVouchers = true;
                }
            }
            else
            {
                this.Dialogs.Alert(response.SessionTag.Message);
            }
        }
        public PublicServicePaymentAppResponse ServicePaymentData { get; set; }

        /// <summary>
        /// Loads the savings account types that allow withdrawal requests. SavingTypes is cleared
        /// first, so a failed call leaves it empty and LoadSavingAccounts then matches no accounts.
        /// </summary>
        private async Task LoadSavingsAccountTypes()
        {
            if (this.IsBusy)
                return;
            IsBusy = true;
            this.SavingTypes.Clear();
            SavingsAccountTypeAppResponse response = null;
            try
            {
                AnalyticsService.TrackEvent("Cargando Tipos de Cuentas", new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingsAccountTypes()" } });
                var request = new BaseRequest();
                response = await _ApiDataService.GetSavingsAccountTypeList(request);

                if (response.SessionTag.IsSuccessFull)
                    this.SavingTypes = new List<SavingAccountTypeItem>(response.ItemList.Where(x => x.SavingsOnlineServiceDefinition_AllowWithdrawalRequest == 1));
            }
            catch (Exception e)
            {
                AnalyticsService.TrackError(e, new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingsAccountTypes()" } });
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Loads the customer's savings accounts and keeps only those whose type appears in
        /// SavingTypes and is active and allows withdrawal. If none qualify, it alerts the user and
        /// turns both funding modes off.
        /// </summary>
        private async Task LoadSavingAccounts()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            this.FromSavingsAccount.Clear();
            SavingsAccountAppResponse response = null;
            try
            {
                using (Dialogs.Loading("Cargando Cuentas..."))
                {
                    AnalyticsService.TrackEvent("Cargando Cuentas de ahorro para Pago de Servicios Publicos", new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingAccounts()" } });

                    var request = new BaseRequest();
                    response = await _ApiDataService.GetCustomerSavings(request);
                }
            }
            catch (Exception e)
            {
                AnalyticsService.TrackError(e, new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingAccounts()" } });
            }
            finally
            {
                IsBusy = false;
            }
            if (response == null)
                return;
            if (response.SessionTag.IsSuccessFull)
            {
                // The join drops any account whose type is missing from SavingTypes, and the where
                // clause repeats the withdrawal filter and adds the active-type check.
                this.FromSavingsAccount = (from x in this.SavingTypes
                                           join y in response.Savings on x.SAV_SavingsAccountType_Id equals y.SAV_SavingsAccountType_Id
                                           where x.SavingsOnlineServiceDefinition_AllowWithdrawalRequest == 1 && x.SavingsAccountType_Active == 1
                                           select y).ToList();
                // CurrentUser receives the same list instance, not a copy.
                this.CurrentUser.Account_List = this.FromSavingsAccount;

                // With no eligible account both modes are unchecked, and unchecking loan mode also
                // collapses its section to height 0.
                if (this.FromSavingsAccount.Count == 0)
                {
                    await this.Dialogs.AlertAsync("No tiene cuentas de ahorro que con saldo que permitan retiro");
                    IsSavChecked = false;
                    IsLoanChecked = false;
                }
            }
            else
            {
                await ShowMessageAsync(response?.SessionTag);
            }
        }
        #endregion

        /// <summary>
        /// Adds onto whatever Amount already holds: vouchers of 10.50 and 20.00 raise it by 30.50.
        /// An empty list leaves HasPendingVouchers, PaymentServices and Amount unchanged.
        /// </summary>
        public override async Task Init(List<ServicePaymentResponseItem> parameter)
        {
            if (parameter.Count > 0)
            {
                this.HasPendingVouchers = true;
                this.PaymentServices = parameter;
                foreach (var item in parameter)
                {
                    this.Amount.Value += item.BNCR_PendingVoucherResponseItem_TotalAmount.Value;
                }
            }
        }
        /// <summary>
        /// The parameterless overload does nothing; setup happens in the constructor and in the
        /// typed Init.
        /// </summary>
        public override async Task Init()
        {
        }
    }
}
