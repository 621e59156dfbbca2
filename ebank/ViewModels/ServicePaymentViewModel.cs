/*
 * Drives a Xamarin.Forms payment page where the customer picks a payable service, looks up its
 * pending vouchers by a lookup key and value, chooses to pay from a savings account or with a
 * loan, and submits the payment. Choices made on modal pages come back through MessagingCenter
 * subscriptions that unsubscribe after their first message. Every server call goes through
 * IApiDataService behind the shared IsBusy flag, so a call started while another is running
 * returns at once. ValidatableObject fields built in AddValidations hold the entered values and
 * their rules; ValidatePayment checks them together before ProcessPaymentTapCommandAsync builds
 * the payment request.
 */
using System.Collections.Generic;
using ebank.Services;
using Acr.UserDialogs;
using System.Threading.Tasks;
using ebank.Helpers.Validations;
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Models.Base;
using ebank.Views.CustomControls;
using Rg.Plugins.Popup.Services;
using ebank.DataBase;
using Lottie.Forms;

namespace ebank.ViewModels
{
    public class ServicePaymentViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;
        
        /// <summary>
        /// Id of the chosen service definition. The constructor starts it at 0, and it is updated
        /// only when a definition with a nonzero id is assigned, so picking the placeholder keeps
        /// the previous id.
        /// </summary>
        ValidatableObject<int?> _SelectedServiceDefinitionID;
        /// <summary>
        /// Starts as a placeholder definition with id 0 so the picker shows a prompt before any
        /// real service is chosen.
        /// </summary>
        ServicePaymentDefinition _ServicePaymentDefinitionSelected;
        bool _IsFavorite;
        SavingsAccountItem _FromSavingSelected;
        /// <summary>
        /// Xamarin.Forms treats a HeightRequest of -1 as "size to content" and 0 as collapsed.
        /// IsLoanChecked switches between these two values to show or hide the loan section.
        /// </summary>
        double _LoanHeightRequest;
        bool _IsAmountSectionAvailable;
        bool _IsMoneyDenominationsAvailable;
        /// <summary>
        /// Created in AddValidations with a not-selected rule. It is filled from FromSavingSelected
        /// and read by ProcessPaymentTapCommandAsync as the source account id.
        /// </summary>
        ValidatableObject<int?> _FromSelectedAccountID;
        
        
        bool _IsLookupKeySelected;
        string _LoanTermPeriodicityName;
        string _TermPeriodicityLabel;
        decimal _TotalCharges;
        decimal _LoanPaymentPeriodicity;
        ValidatableObject<string> _LookupValue;
        ObservableCollection<ServicePaymentDefinitionLookupKey> _LookupKeys;
        ObservableCollection<ServicePaymentDefinitionCurrencyDenomination> _CurrencyDenominations;
        ServicePaymentDefinitionLookupKey _LookupKeySelected;
        
        
        ValidatableObject<int?> _LookupKeySelectedID;
        double _PVHeightRequest;
        ObservableCollection<ServicePaymentResponseItem> _PendingVouchers;
        string _LOANTypeName;
        decimal _LoanMaximumAvailableAmount;
        ValidatableObject<decimal> _Amount;
        bool _IsServicePaymentSelected;
        bool _HasPendingVouchers;
        /// <summary>
        /// Starts with no validation rules. LoanPaymentModeSelectedCommandAsync adds its range rule
        /// after the first successful loan quote.
        /// </summary>
        ValidatableObject<float?> _LoanTermPeriodicity;
        bool _IsSavChecked;
        bool _IsLoanChecked;
        bool _IsPublicService;
        /// <summary>
        /// Balance of the chosen savings account. It is set only from the SavingSelection message
        /// and compared in ValidatePayment against the amount plus charges.
        /// </summary>
        decimal _CapitalBalanceAmount;
        public Command ServiceDefinitionSelectionCommand { get; set; }
        public Command SavingPaymentModeSelectedCommand { get; set; }
        public Command LoanPaymentModeSelectedCommand { get; set; }
        public Command ServiceDefinitionSearchCommand { get; set; }
        public Command CalculateLoanMonthlyPaymentCommand { get; set; }
        public Command DenominationSelectedCommand { get; set; }
        public Command ValidateLookupValueCommand { get; set; }
        public Command FromSavingSelectionCommand { get; set; }
        public Command OnCloseInvoiceCommand { get; set; }

        public bool IsFavorite
            {
                get { return _IsFavorite; }
                set
                {
                    _IsFavorite = value;

                    OnPropertyChanged(nameof(IsFavorite));
                }
            }

            public List<SavingsAccountItem> FromSavingsAccount { get; set; }

            public double LoanHeightRequest
            {
                get { return _LoanHeightRequest; }
                set
                {
                    _LoanHeightRequest = value;

                    OnPropertyChanged(nameof(LoanHeightRequest));
                }
            }

            public ValidatableObject<int?> FromSelectedAccountID
            {
                get => _FromSelectedAccountID;
                set
                {
                    _FromSelectedAccountID = value;
                    OnPropertyChanged(nameof(FromSelectedAccountID));
                }
            }

            /// <summary>
            /// The getter hides the stored flag until a lookup key is selected. If
            /// LoadServiceAdditionalData sets the flag to true while no key is chosen, the binding
            /// still reads false; after a key with a nonzero id is picked, it reads true.
            /// </summary>
            public bool IsAmountSectionAvailable
            {
                get
                {
                    if (IsLookupKeySelected)
                    {
                        return _IsAmountSectionAvailable;
                    }

                    return IsLookupKeySelected;
                }
                set
                {
                    _IsAmountSectionAvailable = value;
                    OnPropertyChanged(nameof(IsAmountSectionAvailable));
                }
            }

            public bool IsMoneyDenominationsAvailable
            {
                get => _IsMoneyDenominationsAvailable;
                set
                {
                    _IsMoneyDenominationsAvailable = value;
                    OnPropertyChanged(nameof(IsMoneyDenominationsAvailable));
                }
            }
            #region PROPIEDADES

            /// <summary>
            /// A null account, or the placeholder with id 0, leaves _FromSelectedAccountID
            /// unchanged. LoanPaymentModeSelectedCommandAsync therefore resets that id to 0
            /// separately after clearing this property.
            /// </summary>
            public SavingsAccountItem FromSavingSelected
            {
                get { return _FromSavingSelected; }
                set
                {
                    _FromSavingSelected = value;

                    if (_FromSavingSelected != null)
                    {
                        if (_FromSavingSelected.SAV_SavingsAccount_Id != 0)
                            _FromSelectedAccountID.Value = _FromSavingSelected.SAV_SavingsAccount_Id;
                    }

                    OnPropertyChanged(nameof(FromSavingSelected));
                }
            }

            /// <summary>
            /// Also raises change events for IsAmountSectionAvailable and
            /// IsMoneyDenominationsAvailable, because the amount getter depends on this flag and
            /// bindings would otherwise keep showing a stale value.
            /// </summary>
            public bool IsLookupKeySelected
            {
                get => _IsLookupKeySelected;
                set
                {
                    _IsLookupKeySelected = value;
                    OnPropertyChanged(nameof(IsAmountSectionAvailable));
                    OnPropertyChanged(nameof(IsMoneyDenominationsAvailable));
                    OnPropertyChanged(nameof(IsLookupKeySelected));
                }
            }

            public List<SavingAccountTypeItem> SavingTypes { get; set; }
            public ICommand ProcessPaymentTapCommand { get; set; }
            public ICommand CancelTapCommand { get; set; }

            public Command ValidateLookupKeySelectedCommand { get; set; }

            public string LoanTermPeriodicityName
            {
                // The getter always adds a fixed caption in front of the stored value, so a null
                // value from the server shows only the caption.
                get => "Calcular Cuota " + _LoanTermPeriodicityName;
                set
                {
                    _LoanTermPeriodicityName = value;
                    OnPropertyChanged(nameof(LoanTermPeriodicityName));
                }
            }

            public string TermPeriodicityLabel
            {
                get => "Plazo " + _TermPeriodicityLabel;
                set
                {
                    _TermPeriodicityLabel = value;
                    OnPropertyChanged(nameof(TermPeriodicityLabel));
                }
            }

            public decimal TotalCharges
            {
                get => _TotalCharges;
                set
                {
                    _TotalCharges = value;
                    OnPropertyChanged(nameof(TotalCharges));
                }
            }

            public decimal LoanPaymentPeriodicity
            {
                get => _LoanPaymentPeriodicity;
                set
                {
                    _LoanPaymentPeriodicity = value;
                    OnPropertyChanged(nameof(LoanPaymentPeriodicity));
                }
            }

            public ValidatableObject<string> LookupValue
            {
                get { return _LookupValue; }
                set
                {
                    _LookupValue = value;

                    OnPropertyChanged(nameof(LookupValue));
                }
            }

            public ObservableCollection<ServicePaymentDefinitionLookupKey> LookupKeys
            {
                get => _LookupKeys;
                set
                {
                    _LookupKeys = value;
                    OnPropertyChanged(nameof(LookupKeys));
                }
            }

            public ObservableCollection<ServicePaymentDefinitionCurrencyDenomination> CurrencyDenominations
            {
                get => _CurrencyDenominations;
                set
                {
                    _CurrencyDenominations = value;
                    OnPropertyChanged(nameof(CurrencyDenominations));
                }
            }


            /// <summary>
            /// Copies the key's id into LookupKeySelectedID for validation. The id is compared as
            /// int?, so id 0 clears IsLookupKeySelected, while any other id, including null, sets
            /// it. A null key sets the id to 0 but leaves IsLookupKeySelected as it was.
            /// LookupKeySelectedID is created in AddValidations, so this setter only works after
            /// construction.
            /// </summary>
            public ServicePaymentDefinitionLookupKey LookupKeySelected
            {
                get { return _LookupKeySelected; }
                set
                {
                    _LookupKeySelected = value;

                    if (value != null)
                    {
                        LookupKeySelectedID.Value = value.ESRV_ServicePaymentDefinitionLookupKey_Id;

                        if (value.ESRV_ServicePaymentDefinitionLookupKey_Id != (int?)0)
                            IsLookupKeySelected = true;
                        else
                            IsLookupKeySelected = false;
                    }
                    else
                    {
                        LookupKeySelectedID.Value = 0;
                    }

                    OnPropertyChanged(nameof(LookupKeySelected));
                }
            }

            public ValidatableObject<int?> LookupKeySelectedID
            {
                get { return _LookupKeySelectedID; }
                set
                {
                    _LookupKeySelectedID = value;

                    OnPropertyChanged(nameof(LookupKeySelectedID));
                }
            }

            public double PVHeightRequest
            {
                get { return _PVHeightRequest; }
                set
                {
                    _PVHeightRequest = value;

                    OnPropertyChanged(nameof(PVHeightRequest));
                }
            }

            /// <summary>
            /// The list height is derived from the item count at 180 per voucher; for example, 3
            /// vouchers give 540. Assigning null leaves the previous height in place.
            /// </summary>
            public ObservableCollection<ServicePaymentResponseItem> PendingVouchers
            {
                get => _PendingVouchers;
                set
                {
                    _PendingVouchers = value;
                    if (_PendingVouchers != null)
                    {
                        // Assigning PVHeightRequest through its property raises the height change
                        // before the collection change below.
                        PVHeightRequest = 180 * _PendingVouchers.Count;
                    }
                    OnPropertyChanged(nameof(PendingVouchers));
                }
            }

            public Command ValidateAmountCommand { get; set; }
            public Command ValidateTermCommand { get; set; }

            public string LOANTypeName
            {
                get { return _LOANTypeName; }
                set
                {
                    _LOANTypeName = value;

                    OnPropertyChanged(nameof(LOANTypeName));
                }
            }

            public decimal LoanMaximumAvailableAmount
            {
                get { return _LoanMaximumAvailableAmount; }
                set
                {
                    _LoanMaximumAvailableAmount = value;

                    OnPropertyChanged(nameof(LoanMaximumAvailableAmount));
                }
            }

        #endregion
        /// <summary>
        /// The constructor assigns backing fields directly, so no change notifications fire during
        /// construction. It also keeps the FromSavingSelected and LookupKeySelected setters from
        /// running, because those setters reach into validatable objects that AddValidations
        /// creates only at the end.
        /// </summary>
        public ServicePaymentViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService,
            IUserDialogs dialogs, IPathService dbPathService, AppData data) :
            base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _IsServicePaymentSelected = false;
            _IsMoneyDenominationsAvailable = false;

            LoanHeightRequest = -1;
            #region PLAZOS PARA PRESTAMOS

            SavingTypes = new List<SavingAccountTypeItem>();
            FromSavingsAccount = new List<SavingsAccountItem>();

            #endregion

            #region COMANDOS RELACIONES

            _PendingVouchers = new ObservableCollection<ServicePaymentResponseItem>();
            _LookupKeys = new ObservableCollection<ServicePaymentDefinitionLookupKey>();
            // Placeholder entry with id 0, so the search picker shows a prompt until the user
            // chooses a real lookup key.
            _LookupKeySelected = new ServicePaymentDefinitionLookupKey() { ESRV_ServicePaymentDefinitionLookupKey_Id = 0, ServicePaymentDefinitionLookupKey_CustomerLabel = "SELECCIONE TIPO DE BÚSQUEDA" };

            // Every command wraps an async method in a lambda. Exceptions raised outside each
            // method's own try block are not observed by the Command.
            ServiceDefinitionSearchCommand = new Command(async () => await ServiceDefinitionSearchCommandAsync());

            #endregion

            #region COMANDOS DE PAGOS

            SavingPaymentModeSelectedCommand = new Command(async () => await SavingPaymentModeSelectedCommandAsync());
            LoanPaymentModeSelectedCommand = new Command(async () => await LoanPaymentModeSelectedCommandAsync());

            #endregion

            _ApiDataService = apiDataService;

            _SelectedServiceDefinitionID = new ValidatableObject<int?>();
            _SelectedServiceDefinitionID.Value = 0;
            _ServicePaymentDefinitionSelected = new ServicePaymentDefinition()
            {
                ESRV_ServicePaymentDefinition_Id = 0,
                ServicePaymentDefinition_Name = "SELECCIONE SERVICIO A PAGAR"
            };
            _FromSavingSelected = new SavingsAccountItem() { SAV_SavingsAccount_Id = 0, SavingsAccount_Number = "SELECCIONE CUENTA DE AHORRO" };
            _LookupKeys = new ObservableCollection<ServicePaymentDefinitionLookupKey>();

            #region COMANDOS PRINCIPALES
            ProcessPaymentTapCommand = new Command(async () => await ProcessPaymentTapCommandAsync());
            CancelTapCommand = new Command(async () => await CancelTapCommandAsync());
            ValidateAmountCommand = new Command(async () => await ValidateAmountCommandAction());
            ValidateTermCommand = new Command(async () => await ValidateTermCommandAction());
            ValidateLookupKeySelectedCommand = new Command(async () => await ValidateLookupKeySelectedCommandAction());
            ServiceDefinitionSelectionCommand = new Command(async () => await ServiceDefinitionSelectionCommandAction());
            // Runs the same method as LoanPaymentModeSelectedCommand, so tapping "calculate
            // payment" requests a fresh loan quote with the current amount and term.
            CalculateLoanMonthlyPaymentCommand = new Command(async () => await LoanPaymentModeSelectedCommandAsync());
            FromSavingSelectionCommand = new Command(async () => await FromSavingSelectionCommandAction());
            // This is a generic Command taking decimal?. Each currency denomination item is given
            // this command in LoadServiceAdditionalData, so tapping a denomination passes its
            // value as the parameter.
            DenominationSelectedCommand = new Command<decimal?>(async (obj) => { await DenominationSelectedCommandAction(obj); });
            ValidateLookupValueCommand = new Command(async () => await ValidateLookupValueCommandAction());
            CurrencyDenominations = new ObservableCollection<ServicePaymentDefinitionCurrencyDenomination>();
            OnCloseInvoiceCommand = new Command(async () => await OnCloseInvoiceCommandAction());

            #endregion

            _LookupValueKeyboard = Keyboard.Plain;

            _HasPendingVouchers = false;
            // Must run last: it creates the validatable objects that the property setters and
            // commands use.
            AddValidations();
        }

        /// <summary>
        /// Closes every popup, including the invoice popup, before navigating back. Going back
        /// first would leave the popup over whatever page is shown next.
        /// </summary>
        private async Task OnCloseInvoiceCommandAction()
        {
            await PopupNavigation.Instance.PopAllAsync(true);

            await NavService.GoBack();
        }

        private async Task ValidateLookupValueCommandAction()
        {
        ValidateLookupKeyValue();
        }


        /// <summary>
        /// Checks the raw LookupValue string directly instead of the object's rules, and shows an
        /// alert itself. Null and an empty string both fail; a string of spaces passes.
        /// </summary>
        private bool ValidateLookupKeyValue() 
        {
            var isValid = true;

            if (string.IsNullOrEmpty(LookupValue.Value))
            {
                isValid = false;
                Dialogs.Alert("Número de Servicio Requerido");
            
            }
            return isValid;
        }
        /// <summary>
        /// A null denomination becomes an amount of 0, which the amount rule (minimum 1) will
        /// reject at payment time.
        /// </summary>
        async Task DenominationSelectedCommandAction(decimal? obj)
        {
            Amount.Value = obj.GetValueOrDefault();
        }

        async Task ValidateTermCommandAction()
        {
            LoanTermPeriodicity.Validate();
        }
        /// <summary>
        /// Subscribes before opening the modal so the selection message is caught. The handler
        /// removes itself after the first message, so each tap handles at most one selection. The
        /// handler also sets CapitalBalanceAmount, which ValidatePayment uses to check that the
        /// account has enough funds.
        /// </summary>
        async Task FromSavingSelectionCommandAction()
        {
            if (IsBusy)
                return;


            MessagingCenter.Subscribe<ServicePaymentViewModel, SavingsAccountItem>(this, "SavingSelection", async (sender, obj) =>
            {
                FromSavingSelected = obj;

                CapitalBalanceAmount = FromSavingSelected.SavingsAccount_CapitalBalance;

                MessagingCenter.Unsubscribe<ServicePaymentViewModel, SavingsAccountItem>(this, "SavingSelection");
            });

            // Passes a copy of the account list, so the modal works on its own list rather than on
            // FromSavingsAccount.
            var navigationData = new SavingSelectionTypeBase
            {
                Items = new List<SavingsAccountItem>(FromSavingsAccount),
                ProcessType = SavingModalSelectionType.ServicePayment
            };

            await NavService.NavigateModalTo<SavingAccountSelectionViewModel, SavingSelectionTypeBase>(navigationData);
        }

        /// <summary>
        /// Requests a loan quote for the current amount and term. It returns null when busy, when
        /// the amount or term fails validation, or when the call throws;
        /// ProcessPaymentTapCommandAsync treats null as "stop". The response supplies the loan
        /// fields that the payment request needs.
        /// </summary>
        async Task<PublicServicePaymentAppResponse> LoanPaymentModeSelectedCommandAsync()
        {
            if (IsBusy)
                return null;

            if (!Amount.Validate() || !LoanTermPeriodicity.Validate())
                return null;

            IsBusy = true;
            // Choosing a loan clears any savings account selection, so a later payment cannot
            // carry a stale source account.
            FromSavingsAccount.Clear();
            FromSavingSelected = null;
            FromSelectedAccountID.Value = 0;
            PublicServicePaymentAppResponse response = null;
            try
            {
                using (Dialogs.Loading("Cargando Disponible de Crédito...", null, null, true))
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
                return null;
            }
            finally
            {
                IsBusy = false;
            }

            if (response.SessionTag.IsSuccessFull)
            {
                LOANTypeName = response.LOANTypeName;
                LoanMaximumAvailableAmount = response.LoanMaximumAvailableAmount;
                TotalCharges = response.TotalCharges;
                LoanPaymentPeriodicity = response.LoanPaymentPeriodicity;
                LoanTermPeriodicityName = response.LoanTermPeriodicity;
                TermPeriodicityLabel = response.LoanTermPeriodicity;

                // The term range is seeded only once. The first successful quote sets the term to
                // the server's maximum and adds a rule from 1 to that maximum. For example, with a
                // maximum of 36 the term becomes 36, and a later term of 48 fails Validate at the
                // top of this method before any server call.
                if (LoanTermPeriodicity.Validations.Count == 0)
                {
                    LoanTermPeriodicity.Value = (float)response.LoanMaxTermPeriodicity;

                    LoanTermPeriodicity.Validations.Add(new IsValidRangeRule<float?>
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

                // When the server returns validation messages, both payment modes are unchecked.
                // Unchecking the loan mode also collapses the loan section through the
                // IsLoanChecked setter.
                if (response?.SessionTag.Validations != null && response.SessionTag.Validations.Count > 0)
                {
                    IsLoanChecked = false;
                    IsSavChecked = false;
                }
            }

            return response;
        }

        /// <summary>
        /// Loads account types before accounts, because LoadSavingAccounts joins the accounts
        /// against SavingTypes. Each loader clears IsBusy in its finally block, so the second call
        /// is not blocked by the first.
        /// </summary>
        async Task SavingPaymentModeSelectedCommandAsync()
        {

            await LoadSavingsAccountTypes();
            await LoadSavingAccounts();
        }

       
        /// <summary>
        /// Searches pending vouchers for the chosen service and lookup value. The two checks
        /// short-circuit: when no lookup key is selected, the missing-value alert is not shown. The
        /// Lottie animation stays up during the call and is removed in finally, even when the call
        /// throws.
        /// </summary>
        async Task ServiceDefinitionSearchCommandAsync()
        {
            if (IsBusy)
                return;

            if (!ValidateLookupKey() || !ValidateLookupKeyValue())
                return;

            IsBusy = true;
            PublicServicePaymentAppResponse response = null;
            try
            {

                await ShowLottie("cloud.json", RepeatMode.Reverse);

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
                return;
            }
            finally
            {
                IsBusy = false;

                await RemoveLottieAsync();
            }

            
            // Set before the response is checked, so the voucher area is shown after any search
            // that completed, whether it found vouchers or not.
            HasPendingVouchers = true;
            
            if (!response.SessionTag.IsSuccessFull)
            {
                await ShowMessageAsync(response?.SessionTag);
            }
            else if (response?.Vouchers?.ESRV_BNCR_PendingVoucherResponseItemList != null)
            {
                // A non-null list, even an empty one, replaces the current vouchers and resizes
                // the list through the PendingVouchers setter.
                PendingVouchers = new ObservableCollection<ServicePaymentResponseItem>(response?.Vouchers?.ESRV_BNCR_PendingVoucherResponseItemList);

                if (PendingVouchers.Count > 0)
                {
                    if (PendingVouchers.Count > 1)
                    {
                        Dialogs.Alert("Tiene más de un recibo pendiente, solo se cancelará del más antiguo al más nuevo por transacción");
                    }

                        // The amount is prefilled from the first voucher, and a null total gives
                        // 0. ProcessPaymentTapCommandAsync pays only PendingVouchers[0], which
                        // matches the multiple-voucher alert above.
                        Amount.Value = PendingVouchers[0].BNCR_PendingVoucherResponseItem_TotalAmount.GetValueOrDefault();
                }
            }
            else
            {
                await Dialogs.AlertAsync("No se encontraron recibos pendientes", null, null);
            }
            
        }

        async Task ValidateLookupKeySelectedCommandAction()
        {
            ValidateLookupKey();
        }

        /// <summary>
        /// Uses the rules on the id object, so the placeholder key's id of 0 is judged by the
        /// not-selected rule.
        /// </summary>
        bool ValidateLookupKey()
        {
            return _LookupKeySelectedID.Validate();
        }
        async Task ValidateAmountCommandAction()
        {
            ValidateAmount();
        }

        bool ValidateAmount(bool pvbCalculate = true)
        {
            return _Amount.Validate();
        }



        #region VALIDACIONES

        /// <summary>
        /// Mirrors a nonzero definition id into SelectedServiceDefinitionID, which becomes the
        /// service id in the payment request. Null or the placeholder keeps the previously stored
        /// id.
        /// </summary>
        public ServicePaymentDefinition ServicePaymentDefinitionSelected
        {
            get { return _ServicePaymentDefinitionSelected; }
            set
            {
                _ServicePaymentDefinitionSelected = value;

                if (_ServicePaymentDefinitionSelected != null)
                {
                    if (_ServicePaymentDefinitionSelected.ESRV_ServicePaymentDefinition_Id != 0)
                        SelectedServiceDefinitionID.Value = _ServicePaymentDefinitionSelected.ESRV_ServicePaymentDefinition_Id;
                }

                OnPropertyChanged(nameof(ServicePaymentDefinitionSelected));
            }
        }

        public bool IsServicePaymentSelected
        {
            get { return _IsServicePaymentSelected; }
            set
            {
                _IsServicePaymentSelected = value;

                OnPropertyChanged(nameof(IsServicePaymentSelected));
            }
        }

        public bool HasPendingVouchers
        {
            get { return _HasPendingVouchers; }
            set
            {
                _HasPendingVouchers = value;

                OnPropertyChanged(nameof(HasPendingVouchers));
            }
        }
        public ValidatableObject<float?> LoanTermPeriodicity
        {
            get { return _LoanTermPeriodicity; }
            set
            {
                _LoanTermPeriodicity = value;

                OnPropertyChanged(nameof(LoanTermPeriodicity));
            }
        }

        /// <summary>
        /// Reading Amount while its value is above 0 sets HasPendingVouchers to true as a side
        /// effect, so any binding or code that reads it can reveal the voucher area. For example,
        /// picking a denomination of 5000 shows that area on the next read. The getter never sets
        /// the flag back to false.
        /// </summary>
        public ValidatableObject<decimal> Amount
        {
            get
            {
                if (_Amount.Value > 0)
                    HasPendingVouchers = true;

                return _Amount;
            }
            set
            {
                _Amount = value;
                OnPropertyChanged(nameof(Amount));
            }
        }
        public ValidatableObject<int?> SelectedServiceDefinitionID
        {
            get { return _SelectedServiceDefinitionID; }
            set
            {
                _SelectedServiceDefinitionID = value;
                OnPropertyChanged(nameof(SelectedServiceDefinitionID));
            }
        }
        /// <summary>
        /// Checking this runs the savings loading command; unchecking it does not clear the loaded
        /// accounts or the chosen account.
        /// </summary>
        public bool IsSavChecked
        {
            get { return _IsSavChecked; }
            set
            {
                _IsSavChecked = value;

                if (_IsSavChecked)
                {
                    SavingPaymentModeSelectedCommand.Execute(null);
                }

                OnPropertyChanged(nameof(IsSavChecked));
            }
        }

        /// <summary>
        /// Checking this shows the loan section and requests a quote; unchecking it collapses the
        /// section. IsSavChecked and IsLoanChecked are independent, so both can be true at the same
        /// time.
        /// </summary>
        public bool IsLoanChecked
        {
            get { return _IsLoanChecked; }
            set
            {
                _IsLoanChecked = value;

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
            get { return _IsPublicService; }
            set
            {
                _IsPublicService = value;
                OnPropertyChanged(nameof(IsPublicService));
            }
        }



        /// <summary>
        /// Loads the service list on first use, and tries again here if a previous load failed and
        /// left ServicePaymentData null. Before opening the picker it clears vouchers and the
        /// amount, so values from a previously chosen service are not reused.
        /// </summary>
        async Task ServiceDefinitionSelectionCommandAction()
        {
            if (IsBusy)
                return;

            if (ServicePaymentData == null)
                await LoadServices();
            if (ServicePaymentData == null)
                return;

            PendingVouchers = new ObservableCollection<ServicePaymentResponseItem>();
            IsPublicService = false;
            IsAmountSectionAvailable = false;
            Amount.Value = 0;

            // The handler runs when the picker returns a definition. It loads that service's
            // lookup keys and denominations, then derives IsPublicService from the
            // ProgrammingAlias: only the one alias handled with denominations is not a public
            // service.
            MessagingCenter.Subscribe<ServicePaymentViewModel, ServicePaymentDefinition>(this, "ServiceSelection", async (sender, obj) =>
            {
                ServicePaymentDefinitionSelected = obj;

                if (obj != null)
                {
                    IsServicePaymentSelected = true;
                    await LoadServiceAdditionalData(obj);

                    IsPublicService = obj.ProgrammingAlias != "TELEDOLAR_RECHARGE";
                    IsReadOnly = IsPublicService;

                    // After LoadServiceAdditionalData, IsMoneyDenominationsAvailable is true only
                    // for a service that returned denominations. Any other non-public service
                    // shows the amount area directly, because it has no vouchers to search.
                    if (!IsMoneyDenominationsAvailable)
                    {
                        IsMoneyDenominationsAvailable = false;
                        if(!IsPublicService)
                            HasPendingVouchers = true;

                    }

                    if (IsMoneyDenominationsAvailable)
                    {
                        IsReadOnly = true;
                    }

                   
                }
                else
                {
                    IsServicePaymentSelected = false;
                    IsPublicService = false;
                    IsReadOnly = false;
                    IsMoneyDenominationsAvailable = false;
                }

                MessagingCenter.Unsubscribe<ServicePaymentViewModel, ServicePaymentDefinition>(this, "ServiceSelection");
            });

            // Entries with id 0 are left out of the list, so a placeholder service from the server
            // cannot be picked.
            await NavService.NavigateModalTo<ServicePaymentDefinitionSelectionViewModel, List<ServicePaymentDefinition>>(ServicePaymentData.Services
                    .Where(x => x.ESRV_ServicePaymentDefinition_Id != 0)
                    .ToList());
        }

        async Task CancelTapCommandAsync()
        {
            await NavService.GoBack();
        }

        public decimal CapitalBalanceAmount
        {
            get => _CapitalBalanceAmount;
            set
            {
                _CapitalBalanceAmount = value;
                OnPropertyChanged(nameof(CapitalBalanceAmount));
            }

        }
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
        /// An amount must be at least 1 with no practical upper bound. LoanTermPeriodicity is
        /// assigned through its property with no rules; its range rule is added after the first
        /// loan quote.
        /// </summary>
        void AddValidations()
        {
            _LookupValue = new ValidatableObject<string>();
            _LookupValue.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = "Número de Servicio es requerido"
            });

            _Amount = new ValidatableObject<decimal>();
            _Amount.Validations.Add(new IsValidRangeRule<decimal>
            {
                MinValue = 1,
                MaxValue = decimal.MaxValue,
                Type = NumberType.Amount,
            });

            _FromSelectedAccountID = new ValidatableObject<int?>();
            _FromSelectedAccountID.Validations.Add(new IsNotSelectedRule<int?>
            {
                ValidationMessage = "Cuenta de ahorro requerida"
            });

            _LookupKeySelectedID = new ValidatableObject<int?>();
 
            _LookupKeySelectedID.Validations.Add(new IsNotSelectedRule<int?>
            {
                ValidationMessage = "Tipo de Búsqueda Requerida"
            });
            LoanTermPeriodicity = new ValidatableObject<float?>();
        }

        /// <summary>
        /// If the loan mode is checked, a fresh quote is requested first, and its loan type,
        /// monthly payment and charges go into the request. This happens before the IsBusy check
        /// because the quote method sets and clears IsBusy itself. A null quote ends the payment
        /// silently; the quote method has already shown any server message.
        /// </summary>
        async Task ProcessPaymentTapCommandAsync()
        {
            var tasks = new List<Task>();
            
            PublicServicePaymentAppResponse loanResponse = null;

            if (IsLoanChecked)
            {
                loanResponse = await LoanPaymentModeSelectedCommandAsync();
                await Task.WhenAll();
                if (loanResponse == null)
                    return;
            }

            if (IsBusy)
                return;

            IsBusy = true;

            // The payment proceeds only if the user confirms; cancelling clears IsBusy so the page
            // can be used again.
            var isAdmin = await Dialogs.ConfirmAsync(new ConfirmConfig()
            {
                CancelText = "Cancelar",
                Message = "¿Esta seguro que desea procesar el pago?",
                OkText = "Confirmar"
            });

            if (!isAdmin)
            {
                IsBusy = false;
                return;
            }

            // Validation runs after the confirmation dialog, so an invalid form still asks for
            // confirmation before the error alerts appear.
            if (!ValidatePayment())
            {
                IsBusy = false;
                return;
            }

            try
            {
                AnalyticsService.TrackEvent("Procesando Pago de servicios publicos", new Dictionary<string, string> { { "Method", "ViewModel.ProcessPaymentTapCommandAsync()" } });

                PublicServicePaymentAppResponse response;

                using (Dialogs.Loading("Procesando Pago...", null, null, true))
                {
                    // Value.Value throws if an id is null. That exception, like any other in this
                    // block, is caught below, and the customer is told to check their movements
                    // before retrying.
                    var request = new PublicServicePaymentAppRequest()
                    {
                        ESRV_ServicePaymentDefinition_Id = SelectedServiceDefinitionID.Value.Value,
                        ESRV_ServicePaymentDefinitionLookupKey_Id =
                            LookupKeySelectedID.Value.Value,
                        LookupValue = LookupValue.Value,
                        TransactionAmount = Amount.Value,
                        ProgrammingAlias = ServicePaymentDefinitionSelected.ProgrammingAlias,
                        Favorite = IsFavorite
                    };

                    // The alias prompt runs while the loading dialog is open. An empty or
                    // cancelled prompt still sends Favorite as true, but with no alias.
                    if (IsFavorite)
                    {
                        var prompResult = await Acr.UserDialogs.UserDialogs.Instance.PromptAsync(new PromptConfig()
                        {
                            InputType = Acr.UserDialogs.InputType.Name,
                            OkText = "AGREGAR",
                            Title = "Alias para Favorito"
                        });

                        if (prompResult.Ok && !string.IsNullOrWhiteSpace(prompResult.Text))
                            request.ServicePaymentRecurringByCustomer_Alias = prompResult.Text;
                    }

                    // Savings wins when both modes are checked. The loan branch reads
                    // loanResponse, which is set only when IsLoanChecked is true; ValidatePayment
                    // has already required at least one mode.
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

                    // Only the oldest voucher, PendingVouchers[0], is paid per transaction.
                    // ValidatePayment has already rejected an empty list for public services.
                    if (IsPublicService)
                    {
                        request.ESRV_BNCR_PendingVoucherResponseItemPaymentList = new List<long>()
                        {
                            PendingVouchers[0].ESRV_BNCR_PendingVoucherResponseItem_Id.Value
                        };
                    }

                    response = await _ApiDataService.ProcessPayment(request);
                }

                if (response.SessionTag.IsSuccessFull)
                {
                    await Dialogs.AlertAsync("Pago Procesado con éxito", null, null);
                    if (!String.IsNullOrEmpty(response.CashVoucher))
                    {
                        // The invoice popup gets this view model as its BindingContext, so its
                        // bindings resolve against members here, such as OnCloseInvoiceCommand,
                        // which closes the popup and leaves the page.
                        var servicePaymentPopupInvoice = new PopupInvoicePage(response.CashVoucher)
                        {
                            BindingContext = this
                        };
                        await PopupNavigation.Instance.PushAsync(servicePaymentPopupInvoice, true);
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
            catch (Exception e)
            {
                AnalyticsService.TrackError(e, new Dictionary<string, string> { { "Method", "ViewModel.ProcessPaymentTapCommandAsync()" } });
                await Dialogs.AlertAsync("No se pudo confirmar el pago, verifique sus movimientos antes de intentarlo nuevamente", null, null);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, which shows one alert. For
        /// savings, the balance must cover the amount plus charges: a balance of 10000 with an
        /// amount of 9500 and charges of 600 needs 10100 and fails. The loan limit is checked the
        /// same way against LoanMaximumAvailableAmount.
        /// </summary>
        bool ValidatePayment()
        {
            var isValid = true;
            if (IsPublicService && PendingVouchers.Count == 0)
            {
                Dialogs.Alert("No ha recibos pendientes...");
                return false;
            }
            // LookupValue.Validate shows no alert here; its rule message is stored on the
            // validatable object for the view.
            if (!LookupValue.Validate())
                return false;

            if (!IsSavChecked && !IsLoanChecked)
            {
                Dialogs.Alert("Debe seleccionar una forma de pago disponible...");
                return false;
            }

            if (!Amount.Validate())
            {
                Dialogs.Alert("Monto Requerido...");
                return false;
            }


            if (IsSavChecked)
            {
                if (!_FromSelectedAccountID.Validate())
                    return false;

                if (CapitalBalanceAmount < Amount.Value + TotalCharges)
                {
                    Dialogs.Alert("Fondos en cuenta de ahorros insuficientes...");
                    return false;
                }
            }

            if (IsLoanChecked)
            {
                if (LoanMaximumAvailableAmount < Amount.Value + TotalCharges)
                {
                    Dialogs.Alert("Monto disponible de crédito insuficiente...");
                    return false;
                }
            }

            return isValid;
        }

        public bool IsReadOnly
        {
            get => _IsReadOnly;
            set
            {

                _IsReadOnly = value;
                OnPropertyChanged(nameof(IsReadOnly));
            }
        }
        Keyboard _LookupValueKeyboard;
        bool _IsReadOnly;
        /// <summary>
        /// Stores the service list in ServicePaymentData. If the call throws, the property stays
        /// null, and ServiceDefinitionSelectionCommandAction tries again. A failed session keeps
        /// the response, so no retry happens later.
        /// </summary>
        async Task LoadServices()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                using (Dialogs.Loading("Obteniendo Servicios...", null, null, true))
                {
                    AnalyticsService.TrackEvent("Cargando Tipos de Servicios", new Dictionary<string, string> { { "Method", "ViewModel.LoadServices()" } });
                    var request = new BaseRequest();
                    ServicePaymentData = await _ApiDataService.GetServicePaymentDefinitions(request);
                }
            }
            catch (Exception e)
            {
                AnalyticsService.TrackError(e, new Dictionary<string, string> { { "Method", "ViewModel.LoadServices()" } });
                return;
            }
            finally
            {
                IsBusy = false;
            }


            if (!ServicePaymentData.SessionTag.IsSuccessFull)
            {
                Dialogs.Alert(ServicePaymentData.SessionTag.Message);
            }
        }

        /// <summary>
        /// Loads lookup keys and currency denominations for the chosen service. It skips the call
        /// if busy, but still resets the amount and denomination flags below. Those flags are set
        /// even when the call fails, so a failure leaves the amount section enabled and
        /// denominations hidden.
        /// </summary>
        async Task LoadServiceAdditionalData(ServicePaymentDefinition servicePaymentDefinition)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            PublicServicePaymentAppResponse response = null;
            try
            {
                AnalyticsService.TrackEvent("Cargando Datos Adicionales del tipo de servicio", new Dictionary<string, string> { { "Method", "ViewModel.LoadServiceAdditionalData()" } });
                var request = new PublicServicePaymentAppRequest()
                {
                    ESRV_ServicePaymentDefinition_Id = servicePaymentDefinition.ESRV_ServicePaymentDefinition_Id.Value,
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

    
            IsAmountSectionAvailable = true;
            IsMoneyDenominationsAvailable = false;
            if (response == null)
                return;
            if (response.SessionTag.IsSuccessFull)
            {
                LookupKeys = new ObservableCollection<ServicePaymentDefinitionLookupKey>(response.LookupKeys);
                CurrencyDenominations.Clear();
                LookupValueKeyboard = Keyboard.Plain;
                
                // Only this alias uses a numeric lookup keyboard and a fixed list of
                // denominations. When denominations exist, they replace the free amount entry, and
                // each item's tap command sets Amount through DenominationSelectedCommand.
                if (servicePaymentDefinition.ProgrammingAlias == "TELEDOLAR_RECHARGE")
                {

                    LookupValueKeyboard = Keyboard.Numeric;
                    CurrencyDenominations = new ObservableCollection<ServicePaymentDefinitionCurrencyDenomination>(response.CurrencyDenomitations);
                    if (CurrencyDenominations.Count>0)
                    {
                        IsAmountSectionAvailable = false;
                        IsMoneyDenominationsAvailable = true;
                        IsReadOnly = true;
                        foreach (var item in CurrencyDenominations)
                        {
                            item.SelectedAmountCommand = DenominationSelectedCommand;
                        }
                    }
                    
                }
            }
            else
            {
                Dialogs.Alert(response.SessionTag.Message);
            }




        }
        public PublicServicePaymentAppResponse ServicePaymentData { get; set; }
        /// <summary>
        /// Loads the service list when the page opens unless an earlier load already stored it.
        /// </summary>
        public override async Task Init()
        {
            var tasks = new List<Task>();

            if (ServicePaymentData == null)
                await LoadServices();
        }

        /// <summary>
        /// Keeps only account types that allow withdrawals. SavingTypes is cleared before the call,
        /// so it stays empty if the call fails or throws.
        /// </summary>
        async Task LoadSavingsAccountTypes()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            SavingTypes.Clear();
            SavingsAccountTypeAppResponse response = null;
            try
            {
                AnalyticsService.TrackEvent("Cargando Tipos de Cuentas", new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingsAccountTypes()" } });
                var request = new BaseRequest();
                response = await _ApiDataService.GetSavingsAccountTypeList(request);

                if (response.SessionTag.IsSuccessFull)

                    SavingTypes = new List<SavingAccountTypeItem>(response.ItemList.Where(x => x.SavingsOnlineServiceDefinition_AllowWithdrawalRequest == 1));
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
        /// Fills FromSavingsAccount with the customer's accounts whose type is in SavingTypes, is
        /// active and allows withdrawals. When SavingTypes is empty, the join yields nothing and
        /// both payment modes are unchecked.
        /// </summary>
        async Task LoadSavingAccounts()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            FromSavingsAccount.Clear();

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
            catch (Exception e)
            {
                AnalyticsService.TrackError(e, new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingAccounts()" } });
                return;
            }
            finally
            {
                IsBusy = false;
            }

            if (response.SessionTag.IsSuccessFull)
            {
                // For example, an account of type 5 is kept only if SavingTypes has type 5 with
                // both flags equal to 1. Accounts of types missing from SavingTypes are dropped by
                // the join.
                FromSavingsAccount = (from def in SavingTypes
                                      join item in response.Savings on def.SAV_SavingsAccountType_Id equals item.SAV_SavingsAccountType_Id
                                      where def.SavingsOnlineServiceDefinition_AllowWithdrawalRequest == 1 && def.SavingsAccountType_Active == 1
                                      select item).ToList();

                if (FromSavingsAccount.Count == 0)
                {
                    await Dialogs.AlertAsync("No tiene cuentas de ahorro que con saldo que permitan retiro", null, null);
                    // Unchecking both modes does not run their commands; it only clears the
                    // checkboxes and collapses the loan section.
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
    }
}
