/*
 * Drives a screen that pays one of the customer's saved favorite services, either from a savings
 * account or with a new loan. The user picks a favorite on a modal page. A one-shot
 * MessagingCenter subscription receives it, loads the service's lookup keys and denominations, and
 * for public services searches pending vouchers; the first voucher's total becomes Amount.
 * Switching IsSavChecked or IsLoanChecked on loads eligible accounts or asks the API for loan
 * terms and charges. ProcessPaymentTapCommandAsync then confirms, runs ValidatePayment and sends a
 * single payment request. Each method that calls the API checks and sets the inherited IsBusy
 * flag, and returns without doing its work while another call holds it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using System.Linq;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Services;
using ebank.Models.Response;
using System.Collections.ObjectModel;
using ebank.Views;
using ebank.Helpers;
using ebank.Helpers.Validations;
using ebank.Views.CustomControls;
using Rg.Plugins.Popup.Services;
using Acr.UserDialogs;
using ebank.DataBase;

namespace ebank.ViewModels
{
    /// <summary>
    /// Selections use placeholder objects with id 0 instead of null. The constructor seeds the
    /// service, lookup-key and account choices with id-0 items whose labels serve as prompts, and
    /// the setters treat id 0 as nothing chosen.
    /// </summary>
    public class ServiceFavoritePaymentViewModel : BaseViewModel
    {
        #region Commands

        public Command ServiceDefinitionSelectionCommand { get; set; }
        /// <summary>
        /// Both mode commands are also executed by the IsSavChecked and IsLoanChecked setters when
        /// a mode is switched on, not only from the view.
        /// </summary>
        public Command SavingPaymentModeSelectedCommand { get; set; }
        public Command LoanPaymentModeSelectedCommand { get; set; }

        public Command ServiceDefinitionSearchCommand { get; set; }
        /// <summary>
        /// Bound to the same loan calculation as LoanPaymentModeSelectedCommand. Recalculating
        /// after editing the amount or term therefore validates again and also clears any chosen
        /// savings account.
        /// </summary>
        public Command CalculateLoanMonthlyPaymentCommand { get; set; }
        /// <summary>
        /// Created as Command&lt;decimal?&gt; in the constructor. LoadServiceAdditionalData hands
        /// it to each denomination item, so the tapped item's amount arrives as the parameter.
        /// </summary>
        public Command DenominationSelectedCommand { get; set; }
        public Command ValidateLookupValueCommand { get; set; }
        public Command FromSavingSelectionCommand { get; set; }
        /// <summary>
        /// Reached from the invoice popup, whose BindingContext is set to this view model after a
        /// successful payment.
        /// </summary>
        public Command OnCloseInvoiceCommand { get; set; }

        #endregion

        #region Properties
        private readonly IApiDataService _ApiDataService;
        /// <summary>
        /// Filled by LoadSavingAccounts with only accounts whose type allows withdrawal and is
        /// active. It is cleared whenever the loan calculation runs.
        /// </summary>
        public List<SavingsAccountItem> FromSavingsAccount { get; set; }
        /// <summary>
        /// In Xamarin.Forms layout, -1 leaves the loan section at its natural size and 0 collapses
        /// it; the IsLoanChecked setter switches between the two.
        /// </summary>
        private double _LoanHeightRequest;
        public double LoanHeightRequest
        {
            get => _LoanHeightRequest;
            set
            {
                _LoanHeightRequest = value;
                OnPropertyChanged(nameof(LoanHeightRequest));
            }
        }
        /// <summary>
        /// Written by the FromSavingSelected setter and reset to 0 by the loan calculation.
        /// ValidatePayment checks it only in savings mode.
        /// </summary>
        private ValidatableObject<int?> _FromSelectedAccountID;
        public ValidatableObject<int?> FromSelectedAccountID
        {
            get
            {
                return _FromSelectedAccountID;
            }
            set
            {
                _FromSelectedAccountID = value;
                OnPropertyChanged(nameof(FromSelectedAccountID));
            }
        }


        /// <summary>
        /// Holds the service definition id sent in the payment request. It is updated only when a
        /// selected definition has a nonzero id.
        /// </summary>
        private ValidatableObject<int?> _SelectedServiceDefinitionID;

        private bool _IsAmountSectionAvailable;
        public bool IsAmountSectionAvailable
        {
            // Reports false whenever no real lookup key is chosen, whatever was stored. For
            // example, a stored true with IsLookupKeySelected false yields false, so the amount
            // entry stays hidden until a key is picked.
            get => IsLookupKeySelected ? _IsAmountSectionAvailable : IsLookupKeySelected;
            set
            {
                _IsAmountSectionAvailable = value;
                OnPropertyChanged(nameof(IsAmountSectionAvailable));
            }
        }
        private bool _IsMoneyDenominationsAvailable;
        public bool IsMoneyDenominationsAvailable
        {
            get => _IsMoneyDenominationsAvailable;
            set
            {
                _IsMoneyDenominationsAvailable = value;
                OnPropertyChanged(nameof(IsMoneyDenominationsAvailable));
            }
        }

        private ServicePaymentDefinition _ServicePaymentDefinitionSelected;

       
        private SavingsAccountItem _FromSavingSelected;
        public SavingsAccountItem FromSavingSelected
        {
            get => _FromSavingSelected;
            set
            {
                _FromSavingSelected = value;
                // Null and the id-0 placeholder leave FromSelectedAccountID as it was. Clearing
                // the selection here therefore keeps the old id, and
                // LoanPaymentModeSelectedCommandAsync resets it separately.
                if (_FromSavingSelected != null && _FromSavingSelected.SAV_SavingsAccount_Id != 0)
                {
                    FromSelectedAccountID.Value = _FromSavingSelected.SAV_SavingsAccount_Id;
                }
                OnPropertyChanged(nameof(FromSavingSelected));
            }
        }

        private bool _IsLookupKeySelected;
        public bool IsLookupKeySelected
        {
            get => _IsLookupKeySelected;
            set
            {
                _IsLookupKeySelected = value;
                // The IsAmountSectionAvailable getter reads this flag, so its binding has to be
                // refreshed here as well; otherwise the view would keep the stale value.
                OnPropertyChanged(nameof(IsAmountSectionAvailable));
                OnPropertyChanged(nameof(IsMoneyDenominationsAvailable));
                OnPropertyChanged(nameof(IsLookupKeySelected));
            }
        }
        /// <summary>
        /// Holds the withdrawal-capable account types from LoadSavingsAccountTypes.
        /// LoadSavingAccounts joins accounts against this list, so it has to be filled first.
        /// </summary>
        public List<SavingAccountTypeItem> SavingTypes { get; set; }


        public ICommand ProcessPaymentTapCommand { get; set; }
        public ICommand CancelTapCommand { get; set; }
        public Command ValidateLookupKeySelectedCommand { get; set; }
        private string _LoanTermPeriodicityName;
        public string LoanTermPeriodicityName
        {
            // The stored value is the periodicity name from the loan response, and the getter adds
            // the button caption prefix. The same response field also feeds TermPeriodicityLabel,
            // under a different prefix.
            get => $"Calcular Cuota {_LoanTermPeriodicityName}";
            set
            {
                _LoanTermPeriodicityName = value;
                OnPropertyChanged(nameof(LoanTermPeriodicityName));
            }
        }
        private string _TermPeriodicityLabel;
        public string TermPeriodicityLabel
        {
            get => $"Plazo {_TermPeriodicityLabel}";
            set
            {
                _TermPeriodicityLabel = value;
                OnPropertyChanged(nameof(TermPeriodicityLabel));
            }
        }
        /// <summary>
        /// Set only from a successful loan calculation, and added to Amount in both balance checks
        /// of ValidatePayment. In savings mode it is 0 unless a loan calculation ran earlier.
        /// </summary>
        private decimal _TotalCharges;
        public decimal TotalCharges
        {
            get => _TotalCharges;
            set
            {
                _TotalCharges = value;
                OnPropertyChanged(nameof(TotalCharges));
            }
        }
        private decimal _LoanPaymentPeriodicity;
        public decimal LoanPaymentPeriodicity
        {
            get => _LoanPaymentPeriodicity;
            set
            {
                _LoanPaymentPeriodicity = value;
                OnPropertyChanged(nameof(LoanPaymentPeriodicity));
            }
        }
        /// <summary>
        /// The customer's service number. AddValidations gives it a required rule, the favorite
        /// handler fills it, and it is sent as LookupValue in both the search and the payment
        /// requests.
        /// </summary>
        ValidatableObject<string> _LookupValue;
        public ValidatableObject<string> LookupValue
        {
            get => _LookupValue;
            set
            {
                _LookupValue = value;
                OnPropertyChanged(nameof(LookupValue));
            }
        }
        /// <summary>
        /// Replaced as a whole by LoadServiceAdditionalData. The favorite handler then picks its
        /// key from this list by id, so the list has to be loaded before that lookup.
        /// </summary>
        private ObservableCollection<ServicePaymentDefinitionLookupKey> _LookupKeys;
        public ObservableCollection<ServicePaymentDefinitionLookupKey> LookupKeys
        {
            get => _LookupKeys;
            set
            {
                _LookupKeys = value;
                OnPropertyChanged(nameof(LookupKeys));
            }
        }
        private ObservableCollection<ServicePaymentDefinitionCurrencyDenomination> _CurrencyDenominations;
        public ObservableCollection<ServicePaymentDefinitionCurrencyDenomination> CurrencyDenominations
        {
            get => _CurrencyDenominations;
            set
            {
                _CurrencyDenominations = value;
                OnPropertyChanged(nameof(CurrencyDenominations));
            }
        }

        private ServicePaymentDefinitionLookupKey _LookupKeySelected;
        public ServicePaymentDefinitionLookupKey LookupKeySelected
        {
            get => _LookupKeySelected;
            set
            {
                _LookupKeySelected = value;
                // Null maps to id 0 but leaves IsLookupKeySelected unchanged. A key with id 0,
                // such as the constructor's prompt item, clears the flag and so hides the amount
                // section.
                if (value != null)
                {
                    LookupKeySelectedID.Value = value.ESRV_ServicePaymentDefinitionLookupKey_Id;
                    if (value.ESRV_ServicePaymentDefinitionLookupKey_Id != 0)
                    {
                        IsLookupKeySelected = true;
                    }
                    else
                    {
                        IsLookupKeySelected = false;
                    }
                }
                else
                {
                    LookupKeySelectedID.Value = 0;
                }
                OnPropertyChanged(nameof(LookupKeySelected));
            }
        }

        /// <summary>
        /// ValidateLookupKey checks it before a search, and the payment request unwraps it with
        /// .Value.Value.
        /// </summary>
        private ValidatableObject<int?> _LookupKeySelectedID;
        public ValidatableObject<int?> LookupKeySelectedID
        {
            get => _LookupKeySelectedID;
            set
            {
                _LookupKeySelectedID = value;
                OnPropertyChanged(nameof(LookupKeySelectedID));
            }
        }
        private double _PVHeightRequest;
        public double PVHeightRequest
        {
            get => _PVHeightRequest;
            set
            {
                _PVHeightRequest = value;
                OnPropertyChanged(nameof(PVHeightRequest));
            }
        }
        private ObservableCollection<ServicePaymentResponseItem> _PendingVouchers;
        public ObservableCollection<ServicePaymentResponseItem> PendingVouchers 
        {
            get => _PendingVouchers;
            set
            {
                _PendingVouchers = value;

                if(_PendingVouchers !=null)
                {
                    // Allows a fixed 180 units of height per voucher; for example, three vouchers
                    // give 540. A null collection leaves the previous height in place.
                    PVHeightRequest = 180 * _PendingVouchers.Count;
                }

                OnPropertyChanged(nameof(PendingVouchers));
            }
        }
        /// <summary>
        /// Its range rule needs at least 1. The value comes from typing, from the first pending
        /// voucher's total, or from a denomination tap.
        /// </summary>
        private ValidatableObject<decimal> _Amount;
        public ValidatableObject<decimal> Amount 
        {
            get => _Amount;
            set
            {
                _Amount = value;
                OnPropertyChanged(nameof(Amount));
            }
        }
        public Command ValidateAmountCommand { get; set; }
        public Command ValidateTermCommand { get; set; }
        private string _LOANTypeName;
        public string LOANTypeName
        {
            get => _LOANTypeName;
            set
            {
                _LOANTypeName = value;
                OnPropertyChanged(nameof(LOANTypeName));
            }
        }
        /// <summary>
        /// The credit limit from the loan calculation. In loan mode ValidatePayment compares it
        /// against Amount plus TotalCharges.
        /// </summary>
        private decimal _LoanMaximumAvailableAmount;
        public decimal LoanMaximumAvailableAmount
        {
            get => _LoanMaximumAvailableAmount;
            set
            {
                _LoanMaximumAvailableAmount = value;
                OnPropertyChanged(nameof(LoanMaximumAvailableAmount));
            }
        }
        private bool _IsServicePaymentSelected;
        /// <summary>
        /// A nullable float term. It gets its range rule only after the first successful loan
        /// calculation.
        /// </summary>
        private ValidatableObject<float?> _LoanTermPeriodicity;
        private bool _IsSavChecked;
        private bool _IsLoanChecked;
        private bool _IsPublicService;
        public ServicePaymentDefinition ServicePaymentDefinitionSelected 
        { 
            get => _ServicePaymentDefinitionSelected; 
            set {
                _ServicePaymentDefinitionSelected = value;
                // A null value or the id-0 prompt placeholder leaves SelectedServiceDefinitionID
                // with its previous value.
                if (_ServicePaymentDefinitionSelected != null)
                {
                    if (_ServicePaymentDefinitionSelected.ESRV_ServicePaymentDefinition_Id != 0)
                    {
                        SelectedServiceDefinitionID.Value = _ServicePaymentDefinitionSelected.ESRV_ServicePaymentDefinition_Id;
                    }
                }
                OnPropertyChanged(nameof(ServicePaymentDefinitionSelected));
                } 
        }
        public bool IsServicePaymentSelected 
        {
            get => _IsServicePaymentSelected;
            set
            {
                _IsServicePaymentSelected = value;
                OnPropertyChanged(nameof(IsServicePaymentSelected));
            }
        }

        public ValidatableObject<float?> LoanTermPeriodicity 
        {
            get => _LoanTermPeriodicity;
            set
            {
                _LoanTermPeriodicity = value;
                OnPropertyChanged(nameof(LoanTermPeriodicity));
            }
        }


        public ValidatableObject<int?> SelectedServiceDefinitionID 
        {
            get => _SelectedServiceDefinitionID;
            set
            {
                _SelectedServiceDefinitionID = value;
                OnPropertyChanged(nameof(SelectedServiceDefinitionID));
            } 
        }
        public bool IsSavChecked 
        {
            get => _IsSavChecked;
            set
            {
                _IsSavChecked = value;
                // Only switching on loads accounts. Switching off does nothing else, so the loaded
                // list and the chosen account stay until the loan calculation clears them.
                if (_IsSavChecked)
                {
                    SavingPaymentModeSelectedCommand.Execute(null);
                }
                OnPropertyChanged(nameof(IsSavChecked));
            }
        }
        public bool IsLoanChecked 
        {
            get => _IsLoanChecked;
            set
            {
                _IsLoanChecked = value;

                // Switching on expands the loan section and immediately runs the loan calculation,
                // which validates Amount and the term first.
                if (_IsLoanChecked)
                {
                    LoanHeightRequest = -1;
                    LoanPaymentModeSelectedCommand.Execute(null);
                }
                else
                {
                    LoanHeightRequest = 0;
                }
                OnPropertyChanged(nameof(IsLoanChecked));
            }
        }
        public bool IsPublicService 
        {
            get => _IsPublicService;
            set
            {
                _IsPublicService = value;
                OnPropertyChanged(nameof(IsPublicService));
            }
                
        }
        /// <summary>
        /// Set true after a search returns at least one voucher, or directly for non-public
        /// services once the favorite is applied. It is reset to false on each new favorite
        /// selection.
        /// </summary>
        private bool _HasPendingVouchers;

        public bool HasPendingVouchers
        {
            get => _HasPendingVouchers;
            set
            {
                _HasPendingVouchers = value;
                OnPropertyChanged(nameof(HasPendingVouchers));
            }
        }

        #endregion

        /// <summary>
        /// Order matters here. The commands are created before anything that could execute them,
        /// and AddValidations runs last to create Amount, LookupValue, FromSelectedAccountID,
        /// LookupKeySelectedID and LoanTermPeriodicity.
        /// </summary>
        public ServiceFavoritePaymentViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data)
            : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _IsServicePaymentSelected = false;
            _IsMoneyDenominationsAvailable = false;
            LoanHeightRequest = -1;
            SavingTypes = new List<SavingAccountTypeItem>();
            FromSavingsAccount = new List<SavingsAccountItem>();
            _PendingVouchers = new ObservableCollection<ServicePaymentResponseItem>();
            _LookupKeys = new ObservableCollection<ServicePaymentDefinitionLookupKey>();
            // Assigned to the backing field rather than the property. The LookupKeySelected setter
            // writes LookupKeySelectedID.Value, which stays null until AddValidations runs at the
            // end of the constructor.
            _LookupKeySelected = new ServicePaymentDefinitionLookupKey()
            {
                ESRV_ServicePaymentDefinitionLookupKey_Id = 0,
                ServicePaymentDefinitionLookupKey_CustomerLabel = "SELECCIONE TIPO DE BÚSQUEDA"
            };
            ServiceDefinitionSearchCommand = new Command(async () => await ServiceDefinitionSearchCommandAsync());
            SavingPaymentModeSelectedCommand = new Command(async () => await SavingPaymentModeSelectedCommandAsync());
            LoanPaymentModeSelectedCommand = new Command(async () => await LoanPaymentModeSelectedCommandAsync());
            _ApiDataService = apiDataService;
            // Created before the service placeholder so that SelectedServiceDefinitionID always
            // has an object to write into; its id starts at 0.
            _SelectedServiceDefinitionID = new ValidatableObject<int?>();
            _SelectedServiceDefinitionID.Value = 0;
            _ServicePaymentDefinitionSelected = new ServicePaymentDefinition()
            {
                ESRV_ServicePaymentDefinition_Id = 0,
                ServicePaymentDefinition_Name = "SELECCIONE SERVICIO FAVORITO A PAGAR"
            };
            _FromSavingSelected = new SavingsAccountItem()
            {
                SAV_SavingsAccount_Id = 0,
                SavingsAccount_Number = "SELECCIONE CUENTA DE AHORRO"
            };
            ProcessPaymentTapCommand = new Command(async () => await ProcessPaymentTapCommandAsync());
            CancelTapCommand = new Command(async () => await CancelTapCommandAsync());
            ValidateAmountCommand = new Command(async () => await ValidateAmountCommandAction());
            ValidateTermCommand = new Command(async () => await ValidateTermCommandAction());
            ValidateLookupKeySelectedCommand = new Command(async () => await ValidateLookupKeySelectedCommandAction());
            ServiceDefinitionSelectionCommand = new Command(async () => await ServiceDefinitionSelectionCommandAction());
            CalculateLoanMonthlyPaymentCommand = new Command(async () => await LoanPaymentModeSelectedCommandAsync());
            FromSavingSelectionCommand = new Command(async () => await FromSavingSelectionCommandAction());
            DenominationSelectedCommand = new Command<decimal?>(async (obj) => await DenominationSelectedCommandAction(obj));
            ValidateLookupValueCommand = new Command(async () => await ValidateLookupValueCommandAction());
            CurrencyDenominations = new ObservableCollection<ServicePaymentDefinitionCurrencyDenomination>();
            OnCloseInvoiceCommand = new Command(async () => await OnCloseInvoiceCommandAction());
            // Starts as the plain keyboard; LoadServiceAdditionalData switches it to numeric for
            // the recharge alias.
            _LookupValueKeyboard = Keyboard.Plain;
            AddValidations();
        }

        /// <summary>
        /// Closes every popup, including the invoice pushed after a successful payment, and then
        /// leaves the payment page.
        /// </summary>
        async Task OnCloseInvoiceCommandAction()
        {
            await PopupNavigation.Instance.PopAllAsync(true);
            await NavService.GoBack();
        }

        async Task ValidateLookupValueCommandAction()
        {
            ValidateLookupKeyValue();
        }

        /// <summary>
        /// Tests the string directly instead of running LookupValue's rules, and shows a blocking
        /// alert when it is empty. The search reaches this check only after the lookup key passes.
        /// </summary>
        bool ValidateLookupKeyValue()
        {
            bool isValid = true;
            if (string.IsNullOrEmpty(LookupValue.Value))
            {
                isValid = false;
                Dialogs.Alert("Número de Servicio Requerido");
            }
            return isValid;
        }

        /// <summary>
        /// Opens the favorite picker and applies the chosen favorite when the picker replies
        /// through MessagingCenter. Subscribing happens before navigation, so the reply cannot
        /// arrive before a handler exists.
        /// </summary>
        async Task ServiceDefinitionSelectionCommandAction()
        {
            if (IsBusy)
                return;

            // Initialization

            if (ServicePaymentData == null)
                await LoadServices();
            // LoadServices leaves the data null when its call throws. Without this check, the
            // Favorites list passed to the picker would be read from null.
            if (ServicePaymentData == null)
                return;

            // Clears the results of any earlier favorite. Amount 0 fails its minimum-1 rule until
            // a voucher, a denomination or a typed value replaces it.
            PendingVouchers = new ObservableCollection<ServicePaymentResponseItem>();
            IsPublicService = false;
            IsAmountSectionAvailable = false;
            HasPendingVouchers = false;
            Amount.Value = 0;

            // The handler receives only messages whose sender is typed as this view model and
            // whose payload is a favorite. It unsubscribes itself after one message, so each run
            // of the command handles a single reply.
            MessagingCenter.Subscribe<ServiceFavoritePaymentViewModel, ServicePaymentRecurringByCustomer>(this, "ServiceFavoriteSelection", async (sender, obj) =>
            {
                // The favorite names its service by definition id, and the match is looked up in
                // the Services list that LoadServices fetched.
                var service = ServicePaymentData.Services.Where(x => x.ESRV_ServicePaymentDefinition_Id == obj.ESRV_ServicePaymentDefinition_Id_Id).FirstOrDefault();

                // Setting service definition selected
                ServicePaymentDefinitionSelected = service;

                if (obj != null)
                {
                    IsServicePaymentSelected = true;

                    // Populating additional service data
                    await LoadServiceAdditionalData(service);
                    await Task.WhenAll();

                    // Every service except the recharge alias is treated as a public service that
                    // needs a pending voucher. The recharge path skips the search and sets
                    // HasPendingVouchers directly.
                    IsPublicService = service.ProgrammingAlias != "TELEDOLAR_RECHARGE";

                    LookupValue.Value = obj.ServicePaymentRecurringByCustomer_LookupValue;
                    // FirstOrDefault yields null when no loaded key has the favorite's id; the
                    // setter then stores id 0.
                    LookupKeySelected = LookupKeys.Where(x => x.ESRV_ServicePaymentDefinitionLookupKey_Id == obj.ESRV_ServicePaymentDefinitionLookupKey_Id).FirstOrDefault();

                    if (IsPublicService)
                    {
                        // Executed rather than awaited. The search runs on its own while this
                        // handler goes on to unsubscribe.
                        ServiceDefinitionSearchCommand.Execute(null);
                    }
                    else
                    {
                        HasPendingVouchers = true;
                    }
                }
                MessagingCenter.Unsubscribe<ServiceFavoritePaymentViewModel, ServicePaymentRecurringByCustomer>(this, "ServiceFavoriteSelection");
            });

            // Navigating to selection page

            await NavService.NavigateModalTo<ServicePaymentFavoriteSelectionViewModel, List<ServicePaymentRecurringByCustomer>>(ServicePaymentData.Favorites);
        }
        async Task FromSavingSelectionCommandAction()
        {
            if (IsBusy)
                return;
            MessagingCenter.Subscribe<ServiceFavoritePaymentViewModel, SavingsAccountItem>(this, "SavingSelection", async (sender, obj) =>
            {
                FromSavingSelected = obj;
                // The balance is copied at selection time and not refreshed before paying.
                // ValidatePayment later compares it against Amount plus TotalCharges.
                CapitalBalanceAmount = FromSavingSelected.SavingsAccount_CapitalBalance;
                MessagingCenter.Unsubscribe<ServiceFavoritePaymentViewModel, SavingsAccountItem>(this, "SavingSelection");
            });
            SavingSelectionTypeBase xPage = new SavingSelectionTypeBase();
            // A copy of the list is passed, so changes the picker makes to its Items do not touch
            // FromSavingsAccount. The list is empty unless savings mode has already loaded
            // accounts.
            xPage.Items = new List<SavingsAccountItem>(FromSavingsAccount);
            xPage.ProcessType = SavingModalSelectionType.ServiceFavoritePayment;
            await NavService.NavigateModalTo<SavingAccountSelectionViewModel, SavingSelectionTypeBase>(xPage);
        }
        
        /// <summary>
        /// Asks the API for loan terms for the current Amount and term, and returns the response
        /// for ProcessPaymentTapCommandAsync. It returns null when busy, when Amount or the term
        /// fails validation, or when the call throws; an unsuccessful response is still returned.
        /// </summary>
        async Task<PublicServicePaymentAppResponse> LoanPaymentModeSelectedCommandAsync()
        {
            if (IsBusy) { return null; }
            if (!Amount.Validate() || !LoanTermPeriodicity.Validate()) { return null; }
            IsBusy = true;


            // Loan mode drops any savings selection. The account list, the chosen account and its
            // id are all cleared before the request.
            FromSavingsAccount.Clear();
            FromSavingSelected = null;
            this.FromSelectedAccountID.Value = 0;
            PublicServicePaymentAppResponse response = null;


            try
            {
                // The loading dialog is disposed when the using block ends, including when the
                // call throws.
                using (Dialogs.Loading("Cargando Disponible de Crédito...", null, null, true))
                {
                    AnalyticsService.TrackEvent("Cargando Disponible de Crédito para pago de servicios públicos", new Dictionary<string, string> { { "Method", "ViewModel.LoanPaymentModeSelectedCommandAsync()" } });
                    // A term of 0 is sent as null, and a null term also stays null, leaving the
                    // API to choose the term.
                    PublicServicePaymentAppRequest _PublicServicePaymentAppRequest = new PublicServicePaymentAppRequest()
                    {
                        TransactionAmount = this.Amount.Value,
                        LoanTermPeriodicity = this.LoanTermPeriodicity.Value == 0 ? null : this.LoanTermPeriodicity.Value,
                    };

                    response = await _ApiDataService.CalculateLoanPayment(_PublicServicePaymentAppRequest);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoanPaymentModeSelectedCommandAsync()" } });
            }
            finally { IsBusy = false; }

            if (response?.SessionTag?.IsSuccessFull == true)
            {
                LOANTypeName = response.LOANTypeName;
                LoanMaximumAvailableAmount = response.LoanMaximumAvailableAmount;
                TotalCharges = response.TotalCharges;
                LoanPaymentPeriodicity = response.LoanPaymentPeriodicity;
                LoanTermPeriodicityName = response.LoanTermPeriodicity;
                TermPeriodicityLabel = response.LoanTermPeriodicity;

                // The range rule is added only once, on the first successful response, which also
                // presets the term to the maximum. For example, a maximum of 24 sets the term to
                // 24, and from then on 30 or 0 fails. Later responses keep the bounds set the
                // first time.
                if (LoanTermPeriodicity.Validations.Count == 0)
                {
                    LoanTermPeriodicity.Value = (float)response.LoanMaxTermPeriodicity;

                    IsValidRangeRule<float?> rangeValidationRule = new IsValidRangeRule<float?>()
                    {
                        MinFloatValue = 1,
                        MaxFloatValue = (float)response.LoanMaxTermPeriodicity,
                        Type = NumberType.Amount
                    };

                    LoanTermPeriodicity.Validations.Add(rangeValidationRule);
                }
                
            }
            else
            {
                await ShowMessageAsync(response?.SessionTag);
                // Only a failure that carries validation messages switches both payment modes off.
                // Setting IsLoanChecked to false also collapses the loan section to height 0.
                if (response?.SessionTag?.Validations != null)
                {
                    if (response.SessionTag.Validations.Count > 0 )
                    {
                        IsLoanChecked = false;
                        IsSavChecked = false;
                    }
                }
            }

            return response;
        }
        /// <summary>
        /// Types have to load before accounts, because LoadSavingAccounts joins the accounts
        /// against SavingTypes. An empty type list yields no accounts.
        /// </summary>
        async Task SavingPaymentModeSelectedCommandAsync()
        {

            await LoadSavingsAccountTypes();
            await LoadSavingAccounts();

        }

        async Task ServiceDefinitionSearchCommandAsync()
        {
            if (IsBusy)
                return;
            // The check short-circuits: when no lookup key is chosen, the value check and its
            // alert are skipped, so only one message appears.
            if (!(ValidateLookupKey() && ValidateLookupKeyValue()))
            {
                return;
            }



            IsBusy = true;
            PublicServicePaymentAppResponse response = null;
            try
            {
                await ShowLottie("cloud.json", Lottie.Forms.RepeatMode.Reverse);
                AnalyticsService.TrackEvent("Buscando Recibos Pendiente", new Dictionary<string, string> { { "Method", "ViewModel.ServiceDefinitionSearchCommandAsync()" } });

                PublicServicePaymentAppRequest request = new PublicServicePaymentAppRequest()
                {
                    ESRV_ServicePaymentDefinition_Id = this.ServicePaymentDefinitionSelected.ESRV_ServicePaymentDefinition_Id.Value,
                    ESRV_ServicePaymentDefinitionLookupKey_Id = this.LookupKeySelected.ESRV_ServicePaymentDefinitionLookupKey_Id.Value,
                    LookupValue = this.LookupValue.Value,
                    ProgrammingAlias = ServicePaymentDefinitionSelected.ProgrammingAlias

                };

                response = await _ApiDataService.GetPendingVouchers(request);


            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.ServiceDefinitionSearchCommandAsync()" } });
            }
            finally
            {
                IsBusy = false;
                // The animation is removed in finally, so it disappears even when the search
                // throws.
                await RemoveLottieAsync();
            }

            // A thrown call leaves response null. That case lands here and is passed to
            // ShowMessageAsync as a null SessionTag.
            if (response?.SessionTag?.IsSuccessFull != true)
            {
                await ShowMessageAsync(response?.SessionTag);
            }
            else
            {
                if (response?.Vouchers?.ESRV_BNCR_PendingVoucherResponseItemList != null)
                {
                    // Assigning through the property recomputes PVHeightRequest for the new count.
                    PendingVouchers = new ObservableCollection<ServicePaymentResponseItem>(response?.Vouchers?.ESRV_BNCR_PendingVoucherResponseItemList);
                    // A successful search with an empty list leaves HasPendingVouchers unchanged
                    // and shows no alert.
                    if (PendingVouchers.Count > 0)
                    {
                        HasPendingVouchers = true;
                        if (PendingVouchers.Count > 1)
                        {
                            Dialogs.Alert("Tiene más de un recibo pendiente, solo se cancelará del más antiguo al más nuevo por transacción");
                        }
                        // Only the first voucher is paid per transaction, and its total becomes
                        // Amount. A missing total becomes 0.00, which then fails Amount's
                        // minimum-1 rule.
                        Amount.Value = PendingVouchers[0].BNCR_PendingVoucherResponseItem_TotalAmount.GetValueOrDefault(0.00M);
                    }
                }
                else
                {
                    await Dialogs.AlertAsync("No se encontraron recibos pendientes");
                }
            }
        }

        /// <summary>
        /// Navigates back with no confirmation and without touching any loaded state.
        /// </summary>
        async Task CancelTapCommandAsync()
        {
            await NavService.GoBack();
        }
        private decimal _CapitalBalanceAmount;
        public decimal CapitalBalanceAmount
        {
            get => _CapitalBalanceAmount;
            set
            {
                _CapitalBalanceAmount = value;
                OnPropertyChanged(nameof(CapitalBalanceAmount));
            }
        }
        Keyboard _LookupValueKeyboard;
        public Keyboard LookupValueKeyboard
        {
            get => _LookupValueKeyboard;
            set
            {
                _LookupValueKeyboard = value;
                OnPropertyChanged(nameof(LookupValueKeyboard));
            }
        }
        /// <summary>
        /// Creates the validatable fields and their rules. Several setters dereference these
        /// objects, so anything that runs those setters has to come after this call in the
        /// constructor.
        /// </summary>
        void AddValidations()
        {
            this._LookupValue = new ValidatableObject<string>()
            {
                Validations =
                {
                    new IsNotNullOrEmptyRule<string>{ ValidationMessage = "Número de Servicio es requerido" },
                }
            };
            // The minimum is 1 with no practical maximum, so the reset value 0 fails.
            this._Amount = new ValidatableObject<decimal>()
            {
                Validations =
                {
                    new IsValidRangeRule<decimal>{ MinValue = 1, MaxValue = decimal.MaxValue,Type = NumberType.Amount},
                }
            };
            this._FromSelectedAccountID = new ValidatableObject<int?>()
            {
                Validations =
                {
                    new IsNotSelectedRule<int?>{ ValidationMessage = "Cuenta de ahorro requerida" },
                }
            };

            // ServiceDefinitionSearchCommandAsync checks this before searching, and its message
            // shows when no search type is chosen.
            this._LookupKeySelectedID = new ValidatableObject<int?>()
            {
                Validations =
                {
                    new IsNotSelectedRule<int?>{ ValidationMessage = "Tipo de Búsqueda Requerida" },
                }
            };
            
            // Starts with no rules; LoanPaymentModeSelectedCommandAsync adds the range rule after
            // its first successful response.
            this.LoanTermPeriodicity = new ValidatableObject<float?>();
        }

        /// <summary>
        /// Runs the full payment: an optional loan recalculation, confirmation, ValidatePayment,
        /// and then one ProcessPayment call. On success it shows the returned invoice text in a
        /// popup or navigates back.
        /// </summary>
        async Task ProcessPaymentTapCommandAsync()
        {
            PublicServicePaymentAppResponse loanResponse = null;
            // Loan mode recalculates first, so the request carries the current loan type, monthly
            // payment and charges. A null result from that call stops the payment here.
            if (IsLoanChecked)
            {
                loanResponse = await LoanPaymentModeSelectedCommandAsync();
                if (loanResponse == null) { return; }
                await Task.WhenAll();
            }
            


            // Checked after the loan call, because that call sets and clears IsBusy itself.
            if (IsBusy) { return; }
            IsBusy = true;

            var confirmConfig = new ConfirmConfig()
            {
                CancelText = "Cancelar",
                Message = "Esta seguro que desea procesar el pago?",
                OkText = "Confirmar"
            };
            var confirmResult = await this.Dialogs.ConfirmAsync(confirmConfig);
            // Confirmation comes before ValidatePayment, so the user confirms first and may then
            // see a validation alert.
            if (!confirmResult) { IsBusy = false; return; }


            if (!ValidatePayment()) { IsBusy = false; return; }

            
            PublicServicePaymentAppResponse response;
            try
            {

                AnalyticsService.TrackEvent("Procesando Pago de servicios publicos", new Dictionary<string, string> { { "Method", "ViewModel.ProcessPaymentTapCommandAsync()" } });

                using (Dialogs.Loading("Procesando Pago...", null, null, true))
                {

                    PublicServicePaymentAppRequest request = new PublicServicePaymentAppRequest()
                    {
                        ESRV_ServicePaymentDefinition_Id = SelectedServiceDefinitionID.Value.Value,
                        ESRV_ServicePaymentDefinitionLookupKey_Id = LookupKeySelectedID.Value.Value,
                        LookupValue = LookupValue.Value,
                        TransactionAmount = Amount.Value,
                        ProgrammingAlias = ServicePaymentDefinitionSelected.ProgrammingAlias,
                    };
                    
                    // ValidatePayment has already required at least one mode, so the else branch
                    // means loan mode, where loanResponse was filled above. When both modes are
                    // checked, savings wins.
                    if (IsSavChecked)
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

                    if (IsPublicService)
                    {
                        // Only the first pending voucher's id is sent, matching the Amount that
                        // the search took from it.
                        request.ESRV_BNCR_PendingVoucherResponseItemPaymentList = new List<long> { PendingVouchers[0].ESRV_BNCR_PendingVoucherResponseItem_Id.Value };
                    }

                    response = await _ApiDataService.ProcessPayment(request);

                }


                if (response.SessionTag.IsSuccessFull)
                {
                    await Dialogs.AlertAsync("Pago Procesado con éxito");
                    if (!string.IsNullOrEmpty(response.CashVoucher))
                    {
                        // The popup binds to this view model so that its close action reaches
                        // OnCloseInvoiceCommand.
                        PopupInvoicePage vloPopupInvoice = new PopupInvoicePage(response.CashVoucher)
                        {
                            BindingContext = this                        
                        };
                        await PopupNavigation.Instance.PushAsync(vloPopupInvoice, true);
                    }
                    else
                    {
                        await NavService.GoBack();
                    }
                }
                else
                {
                    await ShowMessageAsync(response?.SessionTag);
                }

            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.ProcessPaymentTapCommandAsync()" } });
                // Any failure inside the try gives this same alert, including one thrown after the
                // request was sent. The user is therefore told to check their account movements
                // before retrying.
                await Dialogs.AlertAsync("No se pudo confirmar el pago, verifique sus movimientos antes de intentarlo nuevamente");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure with its own alert, so
        /// only one message shows. The order is: a voucher for public services, the lookup value, a
        /// payment mode, Amount, then the balance of the chosen mode.
        /// </summary>
        private bool ValidatePayment()
        {
            bool isValid = true;

            if (this.IsPublicService && this.PendingVouchers.Count == 0)
            {
                Dialogs.Alert("No ha recibos pendientes...");
                return false;
            }
            if (!this.LookupValue.Validate())
            {
                return false;
            }
            if (!(IsSavChecked || IsLoanChecked))
            {
                Dialogs.Alert("Debe seleccionar una forma de pago disponible...");
                return false;
            }
            if (!_Amount.Validate())
            {
                Dialogs.Alert("Monto Requerido...");
                return false;
            }
            if (IsSavChecked)
            {
                if (!_FromSelectedAccountID.Validate())
                {
                    return false;
                }
                // The balance has to cover the amount plus charges. For example, a balance of 100
                // with amount 90 and charges 15 needs 105 and fails.
                if (CapitalBalanceAmount < (Amount.Value + TotalCharges))
                {
                    Dialogs.Alert("Fondos en cuenta de ahorros insuficientes...");
                    return false;
                }
            }

            if (IsLoanChecked)
            {
                // The same sum is checked against the credit limit. For example, a limit of 500
                // with amount 480 and charges 25 needs 505 and fails.
                if (LoanMaximumAvailableAmount < (Amount.Value + TotalCharges))
                {
                    Dialogs.Alert("Monto disponible de crédito insuficiente...");
                    return false;
                }
            }
            return isValid;
        }

        async Task ValidateLookupKeySelectedCommandAction()
        {
            ValidateLookupKey();
        }
        bool ValidateLookupKey()
        {
            // Passes when LookupKeySelectedID satisfies its not-selected rule; the
            // LookupKeySelected setter keeps that id in step with the chosen key.
            return this._LookupKeySelectedID.Validate();
        }
        async Task ValidateAmountCommandAction()
        {
            ValidateAmount();
        }
        /// <summary>
        /// Runs only Amount's rules. The parameter does not affect the result.
        /// </summary>
        bool ValidateAmount(bool pvbCalculate = true)
        {
            bool _Result = this._Amount.Validate();
            return _Result;
        }
        /// <summary>
        /// Fetches the service definitions and the customer's favorites in one response and caches
        /// it in ServicePaymentData. Init and ServiceDefinitionSelectionCommandAction call it only
        /// while that cache is null.
        /// </summary>
        async Task LoadServices()
        {
            if (IsBusy) { return; }
            IsBusy = true;

            try
            {
                using (Dialogs.Loading("Obteniendo Servicios...", null, null, true))
                {
                    AnalyticsService.TrackEvent("Cargando Tipos de Servicios", new Dictionary<string, string> { { "Method", "ViewModel.LoadServices()" } });

                    BaseRequest request = new BaseRequest();

                    ServicePaymentData = await _ApiDataService.GetServicePaymentDefinitions(request);


                    
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadServices()" } });
            }
            finally { IsBusy = false; }

            // Covers both an unsuccessful response and a thrown call. After a throw,
            // ServicePaymentData keeps its previous value, which is null on the first load.
            if (ServicePaymentData?.SessionTag?.IsSuccessFull != true)
            {
                Dialogs.Alert(ServicePaymentData?.SessionTag?.Message ?? "No se pudieron obtener los servicios");
            }
        }

        /// <summary>
        /// Loads the lookup keys and, for the recharge alias, the currency denominations of one
        /// service. It returns without changing anything when IsBusy is already set.
        /// </summary>
        async Task LoadServiceAdditionalData(ServicePaymentDefinition servicePaymentDefinition)
        {
            if (IsBusy) { return; }
            IsBusy = true;

            PublicServicePaymentAppResponse response = null;
            try
            {
                AnalyticsService.TrackEvent("Cargando Datos Adicionales del tipo de servicio", new Dictionary<string, string> { { "Method", "ViewModel.LoadServiceAdditionalData()" } });
                PublicServicePaymentAppRequest request = new PublicServicePaymentAppRequest();
                request.ESRV_ServicePaymentDefinition_Id = servicePaymentDefinition.ESRV_ServicePaymentDefinition_Id.Value;
                response = await _ApiDataService.GetServicePaymentAdditionalData(request);
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadServiceAdditionalData()" } });
            }
            finally { IsBusy = false; }

            //Populate LookupKeys
            IsAmountSectionAvailable = true;
            // These defaults apply even when the request failed. The amount entry is offered and
            // denominations are hidden unless the recharge branch below finds denominations.
            IsMoneyDenominationsAvailable = false;
            if (response?.SessionTag?.IsSuccessFull == true)
            {
                LookupKeys = new ObservableCollection<ServicePaymentDefinitionLookupKey>(response.LookupKeys);
                // Cleared in place first; for the recharge alias it is then replaced by a new
                // collection.
                CurrencyDenominations.Clear();
                LookupValueKeyboard = Keyboard.Plain;
                //#APPHACK: Denominations only for Teledolar Recharge
                if (servicePaymentDefinition.ProgrammingAlias == "TELEDOLAR_RECHARGE")
                {
                    // For the recharge alias the lookup value is numeric. When denominations
                    // exist, denomination buttons replace the amount entry.
                    LookupValueKeyboard = Keyboard.Numeric;
                    CurrencyDenominations = new ObservableCollection<ServicePaymentDefinitionCurrencyDenomination>(response.CurrencyDenomitations);
                    if (CurrencyDenominations.Count > 0)
                    {
                        IsAmountSectionAvailable = false;
                        IsMoneyDenominationsAvailable = true;

                        foreach (var item in CurrencyDenominations)
                        {
                            // Each item gets this view model's command, so tapping it calls
                            // DenominationSelectedCommandAction with that item's amount.
                            item.SelectedAmountCommand = DenominationSelectedCommand;
                        }
                    }
                }
            }
            else
            {
                Dialogs.Alert(response?.SessionTag?.Message ?? "No se pudieron obtener los datos del servicio");
            }
        }
        

        async Task DenominationSelectedCommandAction(decimal? obj)
        {
            // A null amount becomes 0, which fails Amount's minimum-1 rule.
            Amount.Value = obj.GetValueOrDefault();
        }

        async Task ValidateTermCommandAction()
        {
            LoanTermPeriodicity.Validate();
        }

        public PublicServicePaymentAppResponse ServicePaymentData { get; set; }
        /// <summary>
        /// Loads services only on the first Init while nothing is cached; later calls reuse
        /// ServicePaymentData.
        /// </summary>
        public override async Task Init()
        {
            if (ServicePaymentData == null)
            {
                await LoadServices();
            }


        }

        async Task LoadSavingsAccountTypes()
        {

            // The list is cleared first, so a failed or unsuccessful call leaves no types, and
            // LoadSavingAccounts then finds no eligible accounts.
            if (IsBusy) { return; }IsBusy = true;
            this.SavingTypes.Clear();

            SavingsAccountTypeAppResponse response = null;
            try
            {

                AnalyticsService.TrackEvent("Cargando Tipos de Cuentas", new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingsAccountTypes()" } });
                BaseRequest request = new BaseRequest();
                

                response = await _ApiDataService.GetSavingsAccountTypeList(request);
                if (response.SessionTag.IsSuccessFull)
                {
                    // Keeps only the types whose withdrawal flag equals 1.
                    this.SavingTypes = new List<SavingAccountTypeItem>(response.ItemList.Where(x => x.SavingsOnlineServiceDefinition_AllowWithdrawalRequest == 1));
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingsAccountTypes()" } });
            }
            finally { IsBusy = false; }
        }

        async Task LoadSavingAccounts()
        {
            if (IsBusy) { return; }IsBusy = true;
            this.FromSavingsAccount.Clear();

            
            SavingsAccountAppResponse response = null;
            try
            {
                using (Dialogs.Loading("Cargando Cuentas...", null, null, true))
                {
                    AnalyticsService.TrackEvent("Cargando Cuentas de ahorro para Pago de Servicios Publicos", new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingAccounts()" } });
                    BaseRequest request = new BaseRequest();
                    
                    response = await _ApiDataService.GetCustomerSavings(request);

                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingAccounts()" } });
            }
            finally { IsBusy = false; }

            if (response?.SessionTag?.IsSuccessFull == true)
            {
                // An inner join on account type: an account survives only if its type is in
                // SavingTypes, allows withdrawal and is active. For example, with type 1 allowed
                // and active and type 2 allowed but inactive, only type-1 accounts remain.
                FromSavingsAccount = (from x in this.SavingTypes
                                      join y in response.Savings on x.SAV_SavingsAccountType_Id equals y.SAV_SavingsAccountType_Id
                                      where x.SavingsOnlineServiceDefinition_AllowWithdrawalRequest == 1 && x.SavingsAccountType_Active == 1
                                      select y).ToList();

                if (FromSavingsAccount.Count == 0)
                {
                    await Dialogs.AlertAsync("No tiene cuentas de ahorro que con saldo que permitan retiro");
                    // With no account to pay from, both modes are switched off. Setting
                    // IsSavChecked false does not reload, and setting IsLoanChecked false
                    // collapses the loan section.
                    IsSavChecked = false;
                    IsLoanChecked = false;
                }
            }
            else
            {
                // An unsuccessful or thrown call leaves FromSavingsAccount empty, because it was
                // cleared at the start of this method.
                await ShowMessageAsync(response?.SessionTag);
            }

        }
    }
}
