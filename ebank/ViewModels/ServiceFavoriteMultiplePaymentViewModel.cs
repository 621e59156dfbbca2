/*
 * Pays a customer's saved favorite service, either from a savings account or by drawing on a loan.
 * Init loads the service definitions and favorites once. Choosing a favorite in a modal fills in
 * the service, lookup key and lookup value, and loads the service's extra data; for public
 * services it also searches pending vouchers, and the first voucher's total becomes the amount.
 * Checking the savings or loan mode loads withdrawal-enabled accounts or asks the API for loan
 * availability and charges. ProcessPaymentTapCommandAsync then recalculates the loan when needed,
 * asks for confirmation, runs ValidatePayment and posts the payment. Each method that calls the
 * API first checks the shared IsBusy flag and returns early while another call runs, and modal
 * results arrive through one-shot MessagingCenter subscriptions.
 */
using ebank.Helpers.Validations;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using ebank.Services;
using Acr.UserDialogs;
using ebank.Views.CustomControls;
using Rg.Plugins.Popup.Services;
using Lottie.Forms;

namespace ebank.ViewModels
{
    public class ServiceFavoriteMultiplePaymentViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;
        /// <summary>
        /// Id of the chosen service definition; the ServicePaymentDefinitionSelected setter fills
        /// it, and the payment request reads it with .Value.Value.
        /// </summary>
        private ValidatableObject<int?> _SelectedServiceDefinitionID;
        /// <summary>
        /// Response from LoadServices holding the Services list that the favorite handler searches
        /// and the Favorites list passed to the selection modal.
        /// </summary>
        private PublicServicePaymentAppResponse _ServicePaymentData;
        private ServicePaymentDefinition _ServicePaymentDefinitionSelected;
        private bool _IsServicePaymentSelected;
        private SavingsAccountItem _FromSavingSelected;
        /// <summary>
        /// Loan section height: -1 at start and while the loan mode is checked, 0 once it is
        /// unchecked.
        /// </summary>
        private double _LoanHeightRequest;
        private bool _IsAmountSectionAvailable;
        private bool _IsMoneyDenominationsAvailable;
        private ValidatableObject<decimal> _Amount;
        private ValidatableObject<int?> _FromSelectedAccountID;
        private ValidatableObject<float?> _LoanTermPeriodicity;
        private bool _IsLookupKeySelected;
        private bool _IsSavChecked;
        private bool _IsLoanChecked;
        private bool _IsPublicService;
        private bool _HasPendingVouchers;
        private string _LoanTermPeriodicityName;
        private string _TermPeriodicityLabel;
        /// <summary>
        /// Charges from the last successful loan calculation; ValidatePayment adds them to the
        /// amount in both payment modes, so before any loan calculation they count as zero.
        /// </summary>
        private decimal _TotalCharges;
        private decimal _LoanPaymentPeriodicity;
        private ValidatableObject<string> _LookupValue;
        private ObservableCollection<ServicePaymentDefinitionLookupKey> _LookupKeys;
        private ObservableCollection<ServicePaymentDefinitionCurrencyDenomination> _CurrencyDenominations;
        private ServicePaymentDefinitionLookupKey _LookupKeySelected;
        private ValidatableObject<int?> _LookupKeySelectedID;
        private double _PVHeightRequest;
        private ObservableCollection<ServicePaymentResponseItem> _PendingVouchers;
        private string _LOANTypeName;
        private decimal _LoanMaximumAvailableAmount;
        /// <summary>
        /// Capital balance of the savings account chosen in the modal; ValidatePayment compares it
        /// against amount plus charges.
        /// </summary>
        private decimal _CapitalBalanceAmount;
        /// <summary>
        /// Keyboard for the lookup value entry, switched per service by LoadServiceAdditionalData.
        /// </summary>
        private Keyboard _LookupValueKeyboard;

        public Command ServiceDefinitionSelectionCommand { get; set; }
        public Command SavingPaymentModeSelectedCommand { get; set; }
        public Command LoanPaymentModeSelectedCommand { get; set; }
        public Command ServiceDefinitionSearchCommand { get; set; }
        public Command CalculateLoanMonthlyPaymentCommand { get; set; }
        public Command DenominationSelectedCommand { get; set; }
        public Command ValidateLookupValueCommand { get; set; }
        public Command FromSavingSelectionCommand { get; set; }
        public Command OnCloseInvoiceCommand { get; set; }

        public List<SavingsAccountItem> FromSavingsAccount { get; set; }

        public double LoanHeightRequest { get => _LoanHeightRequest; set { _LoanHeightRequest = value; OnPropertyChanged("LoanHeightRequest"); } }

        public ValidatableObject<int?> FromSelectedAccountID { get => _FromSelectedAccountID; set { _FromSelectedAccountID = value; OnPropertyChanged("FromSelectedAccountID"); } }

        /// <summary>
        /// Reads false while no real lookup key is selected, whatever was stored; the stored flag
        /// only shows once IsLookupKeySelected is true, and that setter raises this property's
        /// change event.
        /// </summary>
        public bool IsAmountSectionAvailable { get => IsLookupKeySelected ? _IsAmountSectionAvailable : IsLookupKeySelected; set { _IsAmountSectionAvailable = value; OnPropertyChanged("IsAmountSectionAvailable"); } }

        /// <summary>
        /// Same gating as IsAmountSectionAvailable: the stored flag counts only after a real lookup
        /// key is selected.
        /// </summary>
        public bool IsMoneyDenominationsAvailable { get => IsLookupKeySelected ? _IsMoneyDenominationsAvailable : IsLookupKeySelected; set { _IsMoneyDenominationsAvailable = value; OnPropertyChanged("IsMoneyDenominationsAvailable"); } }

        public SavingsAccountItem FromSavingSelected
        {
            get => _FromSavingSelected;
            // Copies the account id into FromSelectedAccountID unless the value is null or the
            // id-0 placeholder; setting null leaves the old id in place, so the loan calculation
            // zeroes the id separately.
            set
            {
                _FromSavingSelected = value;
                if (_FromSavingSelected != null && _FromSavingSelected.SAV_SavingsAccount_Id != 0)
                {
                    FromSelectedAccountID.Value = _FromSavingSelected.SAV_SavingsAccount_Id;
                }
                OnPropertyChanged("FromSavingSelected");
            }
        }

        public bool IsLookupKeySelected
        {
            get => _IsLookupKeySelected;
            // Also raises change events for the two gated flags, since their getters read this
            // value.
            set
            {
                _IsLookupKeySelected = value; OnPropertyChanged("IsAmountSectionAvailable");
                OnPropertyChanged("IsMoneyDenominationsAvailable");
                OnPropertyChanged("IsLookupKeySelected");
            }
        }

        public List<SavingAccountTypeItem> SavingTypes { get; set; }

        public ICommand ProcessPaymentTapCommand { get; set; }
        public ICommand CancelTapCommand { get; set; }
        public Command ValidateLookupKeySelectedCommand { get; set; }

        /// <summary>
        /// Button text built from the periodicity name returned by the loan calculation, after a
        /// fixed prefix.
        /// </summary>
        public string LoanTermPeriodicityName { get => "Calcular Cuota " + _LoanTermPeriodicityName; set { _LoanTermPeriodicityName = value; OnPropertyChanged("LoanTermPeriodicityName"); } }

        public string TermPeriodicityLabel { get => "Plazo " + _TermPeriodicityLabel; set { _TermPeriodicityLabel = value; OnPropertyChanged("TermPeriodicityLabel"); } }

        public decimal TotalCharges { get => _TotalCharges; set { _TotalCharges = value; OnPropertyChanged("TotalCharges"); } }

        public decimal LoanPaymentPeriodicity { get => _LoanPaymentPeriodicity; set { _LoanPaymentPeriodicity = value; OnPropertyChanged("LoanPaymentPeriodicity"); } }

        public ValidatableObject<string> LookupValue { get => _LookupValue; set { _LookupValue = value; OnPropertyChanged("LookupValue"); } }

        public ObservableCollection<ServicePaymentDefinitionLookupKey> LookupKeys { get => _LookupKeys; set { _LookupKeys = value; OnPropertyChanged("LookupKeys"); } }

        public ObservableCollection<ServicePaymentDefinitionCurrencyDenomination> CurrencyDenominations { get => _CurrencyDenominations; set { _CurrencyDenominations = value; OnPropertyChanged("CurrencyDenominations"); } }

        public ServicePaymentDefinitionLookupKey LookupKeySelected
        {
            get => _LookupKeySelected;
            // Mirrors the key into LookupKeySelectedID, which ValidateLookupKey checks; an id of 0
            // (the prompt placeholder) clears IsLookupKeySelected, while a null key sets the id to
            // 0 but leaves IsLookupKeySelected as it was.
            set
            {
                _LookupKeySelected = value;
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
                OnPropertyChanged("LookupKeySelected");
            }
        }

        public ValidatableObject<int?> LookupKeySelectedID { get => _LookupKeySelectedID; set { _LookupKeySelectedID = value; OnPropertyChanged("LookupKeySelectedID"); } }

        public double PVHeightRequest { get => _PVHeightRequest; set { _PVHeightRequest = value; OnPropertyChanged("PVHeightRequest"); } }


        public ObservableCollection<ServicePaymentResponseItem> PendingVouchers
        {
            get => _PendingVouchers;
            // Each voucher gets 180 units of height, so three vouchers give 540; a null collection
            // keeps the previous height.
            set
            {
                _PendingVouchers = value;
                if (_PendingVouchers != null)
                {
                    PVHeightRequest = 180 * _PendingVouchers.Count;
                }
                OnPropertyChanged("PendingVouchers");
            }
        }

        public Command ValidateAmountCommand { get; set; }
        public Command ValidateTermCommand { get; set; }
        public string LOANTypeName { get => _LOANTypeName; set { _LOANTypeName = value; OnPropertyChanged("LOANTypeName"); } }
        /// <summary>
        /// Credit available to the loan mode from the last calculation; ValidatePayment requires it
        /// to cover amount plus charges.
        /// </summary>
        public decimal LoanMaximumAvailableAmount { get => _LoanMaximumAvailableAmount; set { _LoanMaximumAvailableAmount = value; OnPropertyChanged("LoanMaximumAvailableAmount"); } }




        /// <summary>
        /// Sets placeholder selections with id 0, wires every command to its async handler and ends
        /// by building the validatable objects in AddValidations. The placeholders are written to
        /// fields rather than properties; going through the FromSavingSelected or LookupKeySelected
        /// setters at this point would write into objects AddValidations has not created yet.
        /// </summary>
        public ServiceFavoriteMultiplePaymentViewModel(
          INavService navService,
          IApiDataService apiDataService,
          IAnalyticsService analyticsService,
          IUserDialogs dialogs,
          DataBase.IPathService dbPathService,
          AppData data)
          : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _IsServicePaymentSelected = false;
            LoanHeightRequest = -1;
            SavingTypes = new List<ebank.Models.Base.SavingAccountTypeItem>();
            FromSavingsAccount = new List<SavingsAccountItem>();
            _PendingVouchers = new ObservableCollection<ServicePaymentResponseItem>();
            _LookupKeys = new ObservableCollection<ServicePaymentDefinitionLookupKey>();
            // Prompt entry with id 0; the LookupKeySelected setter treats id 0 as no key chosen.
            _LookupKeySelected = new ServicePaymentDefinitionLookupKey()
            {
                ESRV_ServicePaymentDefinitionLookupKey_Id = 0,
                ServicePaymentDefinitionLookupKey_CustomerLabel = "SELECCIONE TIPO DE BÚSQUEDA"
            };
            ServiceDefinitionSearchCommand = new Command(async () =>
             {
                 await ServiceDefinitionSearchCommandAsync();
             });
            SavingPaymentModeSelectedCommand = new Command(async () =>
            {
                await SavingPaymentModeSelectedCommandAsync();
            });

            LoanPaymentModeSelectedCommand = new Command(async () =>
            {
                await LoanPaymentModeSelectedCommandAsync();
            });
            _ApiDataService = apiDataService;

            _SelectedServiceDefinitionID = new ValidatableObject<int?>();
            _SelectedServiceDefinitionID.Value = 0;
            // Prompt entry with id 0; the ServicePaymentDefinitionSelected setter never copies an
            // id of 0, so SelectedServiceDefinitionID stays 0 until a real service is chosen.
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
            _LookupKeys = new ObservableCollection<ServicePaymentDefinitionLookupKey>();
            ProcessPaymentTapCommand = new Command(async () => await ProcessPaymentTapCommandAsync());

            CancelTapCommand = new Command(async () => await CancelTapCommandAsync());

            ValidateAmountCommand = new Command(async () => await ValidateAmountCommandAction());

            ValidateTermCommand = new Command(async () => await ValidateTermCommandAction());
            ValidateLookupKeySelectedCommand = new Command(async () => await ValidateLookupKeySelectedCommandAction());
            ServiceDefinitionSelectionCommand = new Command(async () => await ServiceDefinitionSelectionCommandAction());
            // Recalculating the quota runs the same method as checking the loan mode, so it also
            // clears any chosen savings account.
            CalculateLoanMonthlyPaymentCommand = new Command(async () => await LoanPaymentModeSelectedCommandAsync());
            FromSavingSelectionCommand = new Command(async () => await FromSavingSelectionCommandAction());
            // Typed command: the view passes the tapped denomination as a nullable decimal.
            DenominationSelectedCommand = new Command<decimal?>(async (x) => await DenominationSelectedCommandAction(x));
            ValidateLookupValueCommand = new Command(async () => await ValidateLookupValueCommandAction());
            CurrencyDenominations = new ObservableCollection<ServicePaymentDefinitionCurrencyDenomination>();
            OnCloseInvoiceCommand = new Command(async () => await OnCloseInvoiceCommandAction());
            // Plain text entry by default; LoadServiceAdditionalData switches to numeric for the
            // recharge service.
            _LookupValueKeyboard = Keyboard.Plain;
            // Creates the validatable objects that the setters and command handlers use; the
            // commands above are only built, not run, so nothing reads them before this call.
            AddValidations();
        }

        /// <summary>
        /// Close handler for the invoice popup, which uses this view model as its binding context:
        /// it drops every popup first, then leaves the page.
        /// </summary>
        private async Task OnCloseInvoiceCommandAction()
        {
            await PopupNavigation.Instance.PopAllAsync();
            await NavService.GoBack();
        }



        private async Task ValidateLookupValueCommandAction()
        {
            ValidateLookupKeyValue();
        }

        /// <summary>
        /// Shows an alert and returns false when the lookup value is null or empty; the search
        /// calls it, and so does its own command.
        /// </summary>
        private bool ValidateLookupKeyValue()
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
        /// A null denomination sets the amount to 0, which the amount rule (minimum 1) then
        /// rejects.
        /// </summary>
        private async Task DenominationSelectedCommandAction(decimal? obj)
        {
            Amount.Value = obj ?? 0;
        }

        /// <summary>
        /// Runs whatever rules the term has; the range rule only exists after the first successful
        /// loan calculation.
        /// </summary>
        private async Task ValidateTermCommandAction()
        {
            LoanTermPeriodicity.Validate();
        }

        /// <summary>
        /// Opens the savings account modal over a copy of FromSavingsAccount and waits for its
        /// choice through MessagingCenter.
        /// </summary>
        private async Task FromSavingSelectionCommandAction()
        {
            if (IsBusy)
            {
                return;
            }
            // One-shot subscription: the handler applies the chosen account and its capital
            // balance, then unsubscribes, so each opening of the modal handles one message. It
            // listens for messages sent by ServiceFavoritePaymentViewModel.
            MessagingCenter.Subscribe<ServiceFavoritePaymentViewModel, SavingsAccountItem>(this, "SavingSelection", async (sender, obj) =>
            {
                FromSavingSelected = obj;
                CapitalBalanceAmount = FromSavingSelected.SavingsAccount_CapitalBalance;
                MessagingCenter.Unsubscribe<ServiceFavoritePaymentViewModel, SavingsAccountItem>(this, "SavingSelection");
            });
            SavingSelectionTypeBase savingSelection = new SavingSelectionTypeBase()
            {
                Items = new List<SavingsAccountItem>(FromSavingsAccount),
                ProcessType = Models.Base.SavingModalSelectionType.ServiceFavoritePayment
            };
            await NavService.NavigateModalTo<SavingAccountSelectionViewModel, SavingSelectionTypeBase>(savingSelection);
        }

        /// <summary>
        /// Asks the API for loan availability, charges and periodic payment for the current amount
        /// and term. Returns null when busy, when validation fails or when the call throws;
        /// otherwise it returns the response, successful or not, and ProcessPaymentTapCommandAsync
        /// takes the loan fields of its request from it.
        /// </summary>
        private async Task<PublicServicePaymentAppResponse> LoanPaymentModeSelectedCommandAsync()
        {
            if (IsBusy)
            {
                return null;
            }

            // The amount must be at least 1; the term only has a rule once a successful response
            // has added one.
            if (!Amount.Validate() || !LoanTermPeriodicity.Validate())
            {
                return null;
            }

            IsBusy = true;

            // Loan mode drops any savings account choice; setting FromSavingSelected to null does
            // not reset the id, so the id is zeroed here as well.
            FromSavingsAccount.Clear();
            FromSavingSelected = null;
            FromSelectedAccountID.Value = 0;

            PublicServicePaymentAppResponse response = null;

            try
            {
                using (Dialogs.Loading("Cargando Disponible de Crédito..."))
                {
                    AnalyticsService.TrackEvent("Cargando Disponible de Crédito para pago de servicios públicos",
                    new Dictionary<string, string> {
                {"Method", "ViewModel.LoanPaymentModeSelectedCommandAsync()" }
                    });
                    // A term of 0 is sent as null, and a null term stays null.
                    response = await _ApiDataService.CalculateLoanPayment(new PublicServicePaymentAppRequest()
                    {
 
                        TransactionAmount = Amount.Value,
                        LoanTermPeriodicity = LoanTermPeriodicity.Value == 0 ? null : LoanTermPeriodicity.Value

                    });
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
               {"Method", "ViewModel.LoanPaymentModeSelectedCommandAsync()" }
                });
            }
            finally
            {
                IsBusy = false;
            }
            // The same periodicity string fills both the quota button and the term label, each
            // getter adding its own prefix.
            if (response?.SessionTag?.IsSuccessFull == true)
            {
                LOANTypeName = response.LOANTypeName;
                LoanMaximumAvailableAmount = response.LoanMaximumAvailableAmount;
                TotalCharges = response.TotalCharges;
                LoanPaymentPeriodicity = response.LoanPaymentPeriodicity;
                LoanTermPeriodicityName = response.LoanTermPeriodicity;
                TermPeriodicityLabel = response.LoanTermPeriodicity;
                // Only the first successful response sets the term to the maximum and adds the
                // range rule 1..maximum; with a maximum of 60, the term becomes 60 and later terms
                // above 60 fail validation. Later responses never change that maximum, because the
                // rule count is no longer zero.
                if (LoanTermPeriodicity.Validations.Count == 0)
                {
                    LoanTermPeriodicity.Value = (float)response.LoanMaxTermPeriodicity;
                    LoanTermPeriodicity.Validations.Add(new IsValidRangeRule<float?>() { MinFloatValue = 1, MaxFloatValue = (float)response.LoanMaxTermPeriodicity, Type = NumberType.Amount });
                }
            }
            else
            {
                // A thrown call reaches this branch with a null response, so ShowMessageAsync gets
                // a null session tag. Server validation errors uncheck both payment modes, and
                // unchecking the loan mode sets its height to 0.
                await ShowMessageAsync(response?.SessionTag, false);
                if (response?.SessionTag?.Validations != null && response?.SessionTag?.Validations.Count > 0)
                {
                    IsLoanChecked = false;
                    IsSavChecked = false;
                }
            }
            return response;
        }

        /// <summary>
        /// Types must load before accounts, since LoadSavingAccounts joins accounts against
        /// SavingTypes; the two run in turn, so the second one's IsBusy check sees the first
        /// finished.
        /// </summary>
        private async Task SavingPaymentModeSelectedCommandAsync()
        {
            await LoadSavingsAccountTypes();
            await LoadSavingAccounts();
        }

        /// <summary>
        /// Searches pending vouchers for the selected service, lookup key and lookup value, and
        /// turns the first voucher's total into the payment amount.
        /// </summary>
        private async Task ServiceDefinitionSearchCommandAsync()
        {
            if (IsBusy)
            {
                return;
            }
            // Both checks can alert; the lookup value check only runs when the key check passes.
            if (!ValidateLookupKey() || !ValidateLookupKeyValue())
            {
                return;
            }
            IsBusy = true;
            PublicServicePaymentAppResponse data = null;
            try
            {
                // The animation is removed in finally, so it disappears even when the call throws.
                await ShowLottie("cloud.json", RepeatMode.Reverse);
                AnalyticsService.TrackEvent("Buscando Recibos Pendiente",
                new Dictionary<string, string> {
                {"Method", "ViewModel.ServiceDefinitionSearchCommandAsync()" }
                });
                // Nullable ids are read with .Value; a null id throws inside the try and is only
                // tracked.
                PublicServicePaymentAppRequest request = new PublicServicePaymentAppRequest()
                {
                    ESRV_ServicePaymentDefinition_Id = ServicePaymentDefinitionSelected.ESRV_ServicePaymentDefinition_Id.Value,
                    ESRV_ServicePaymentDefinitionLookupKey_Id = LookupKeySelected.ESRV_ServicePaymentDefinitionLookupKey_Id.Value,
                    LookupValue = LookupValue.Value,
                    ProgrammingAlias = ServicePaymentDefinitionSelected.ProgrammingAlias
                };
                data = await _ApiDataService.GetPendingVouchers(request);
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                {"Method", "ViewModel.ServiceDefinitionSearchCommandAsync()" }
                });
            }
            finally
            {
                IsBusy = false;
                await RemoveLottieAsync();
            }
            // Also covers a thrown call, since data then stays null.
            if (data?.SessionTag?.IsSuccessFull != true)
            {
                await ShowMessageAsync(data?.SessionTag, false);
                return;
            }

            // A null list alerts that nothing is pending; an empty list only clears
            // PendingVouchers and leaves HasPendingVouchers as it was.
            if (data?.Vouchers?.ESRV_BNCR_PendingVoucherResponseItemList != null)
            {
                PendingVouchers = new ObservableCollection<ServicePaymentResponseItem>(data.Vouchers.ESRV_BNCR_PendingVoucherResponseItemList);
                if (PendingVouchers.Count > 0)
                {
                    HasPendingVouchers = true;
                    // With several vouchers, one is paid per transaction: the amount comes from
                    // the first one, and ProcessPaymentTapCommandAsync sends only that voucher's
                    // id.
                    if (PendingVouchers.Count > 1)
                    {
                        Dialogs.Alert("Tiene más de un recibo pendiente, solo se cancelará del más antiguo al más nuevo por transacción");
                    }

                    Amount.Value = PendingVouchers[0].BNCR_PendingVoucherResponseItem_TotalAmount ?? 0;
                }
            }
            else
            {
                await Dialogs.AlertAsync("No se encontraron recibos pendientes");
            }
        }

        private async Task ValidateLookupKeySelectedCommandAction()
        {
            ValidateLookupKey();
        }
        /// <summary>
        /// Runs the selection rule on the id mirrored by the LookupKeySelected setter, which is 0
        /// for the placeholder and for a null key.
        /// </summary>
        private bool ValidateLookupKey()
        {
            return _LookupKeySelectedID.Validate();
        }

        private async Task ValidateAmountCommandAction()
        {
            ValidateAmount();
        }

        private bool ValidateAmount(bool pvbCalculate = true)
        {
            return _Amount.Validate();
        }
        public ServicePaymentDefinition ServicePaymentDefinitionSelected
        {
            get => _ServicePaymentDefinitionSelected;
            // Copies a non-zero id into SelectedServiceDefinitionID; the placeholder's 0 and a
            // null definition leave it unchanged.
            set
            {
                _ServicePaymentDefinitionSelected = value;
                if (_ServicePaymentDefinitionSelected != null)
                {
                    if (_ServicePaymentDefinitionSelected.ESRV_ServicePaymentDefinition_Id != 0)
                    {
                        SelectedServiceDefinitionID.Value = _ServicePaymentDefinitionSelected.ESRV_ServicePaymentDefinition_Id;
                    }
                }
                OnPropertyChanged("ServicePaymentDefinitionSelected");
            }
        }

        public bool IsServicePaymentSelected
        {
            get => _IsServicePaymentSelected;
            set
            {
                _IsServicePaymentSelected = value;
                OnPropertyChanged("IsServicePaymentSelected");
            }
        }

        public ValidatableObject<float?> LoanTermPeriodicity { get => _LoanTermPeriodicity; set { _LoanTermPeriodicity = value; OnPropertyChanged("LoanTermPeriodicity"); } }

        public ValidatableObject<decimal> Amount { get => _Amount; set { _Amount = value; OnPropertyChanged("Amount"); } }

        public ValidatableObject<int?> SelectedServiceDefinitionID
        {
            get => _SelectedServiceDefinitionID;
            set
            {
                _SelectedServiceDefinitionID = value;
                OnPropertyChanged("SelectedServiceDefinitionID");
            }
        }


        /// <summary>
        /// Checking savings mode starts loading account types and accounts without waiting for
        /// them; unchecking does nothing else.
        /// </summary>
        public bool IsSavChecked { get => _IsSavChecked; set { _IsSavChecked = value; if (_IsSavChecked) { SavingPaymentModeSelectedCommand.Execute(null); } OnPropertyChanged("IsSavChecked"); } }
        /// <summary>
        /// Checking loan mode sets the height to -1 and starts the loan calculation without
        /// waiting; unchecking collapses the section to 0. Failure paths elsewhere set both modes
        /// to false to reset the choice.
        /// </summary>
        public bool IsLoanChecked { get => _IsLoanChecked; set { _IsLoanChecked = value; if (_IsLoanChecked) { LoanHeightRequest = -1; LoanPaymentModeSelectedCommand.Execute(null); } else { LoanHeightRequest = 0; } OnPropertyChanged("IsLoanChecked"); } }

        public bool IsPublicService { get => _IsPublicService; set { _IsPublicService = value; OnPropertyChanged("IsPublicService"); } }

        public bool HasPendingVouchers { get => _HasPendingVouchers; set { _HasPendingVouchers = value; OnPropertyChanged("HasPendingVouchers"); } }




        /// <summary>
        /// Resets voucher and amount state, then opens the favorites modal and applies the chosen
        /// favorite when its message arrives.
        /// </summary>
        private async Task ServiceDefinitionSelectionCommandAction()
        {
            if (IsBusy)
            {
                return;
            }
            PendingVouchers = new ObservableCollection<ServicePaymentResponseItem>();
            IsPublicService = false;
            // These store false, though the getters already read false until a real lookup key is
            // selected.
            IsAmountSectionAvailable = false;
            IsMoneyDenominationsAvailable = false;
            HasPendingVouchers = false;
            Amount.Value = 0;


            // Runs once per modal opening, since it unsubscribes at its end; the favorite's
            // service id finds the definition among those loaded by LoadServices.
            MessagingCenter.Subscribe<ServiceFavoritePaymentViewModel, ServicePaymentRecurringByCustomer>(this, "ServiceFavoriteSelection", async (sender, obj) =>
            {
                ServicePaymentDefinition service = ServicePaymentData.Services.Where(x => x.ESRV_ServicePaymentDefinition_Id == obj.ESRV_ServicePaymentDefinition_Id_Id).FirstOrDefault();
                ServicePaymentDefinitionSelected = service;
                if (obj != null)
                {
                    IsServicePaymentSelected = true;
                    // Loads lookup keys and denominations, and replaces LookupKeys on success; it
                    // returns without loading when IsBusy is already set.
                    await LoadServiceAdditionalData(service);
                    await Task.WhenAll();
                    // Every service except the recharge alias counts as a public service with
                    // vouchers to search.
                    IsPublicService = service.ProgrammingAlias != "TELEDOLAR_RECHARGE";

                    LookupValue.Value = obj.ServicePaymentRecurringByCustomer_LookupValue;
                    // Picked after the additional data replaced LookupKeys, so the key comes from
                    // the new list; no match gives null, which sets the key id to 0.
                    LookupKeySelected = LookupKeys.Where(x => x.ESRV_ServicePaymentDefinitionLookupKey_Id == obj.ESRV_ServicePaymentDefinitionLookupKey_Id).FirstOrDefault();
                    if (IsPublicService)
                    {
                        // Starts the voucher search without waiting; the recharge path has no
                        // vouchers to look up, so it marks the favorite as ready to pay.
                        ServiceDefinitionSearchCommand.Execute(null);
                    }
                    else
                    {
                        HasPendingVouchers = true;
                    }
                }
                MessagingCenter.Unsubscribe<ServiceFavoritePaymentViewModel, ServicePaymentRecurringByCustomer>(this, "ServiceFavoriteSelection");

            });
            // Passes the favorites that arrived with the service definitions, so Init must have
            // loaded ServicePaymentData first.
            await NavService.NavigateModalTo<ServicePaymentFavoriteSelectionViewModel, List<ServicePaymentRecurringByCustomer>>(ServicePaymentData.Favorites);
        }

        private async Task CancelTapCommandAsync()
        {
            await NavService.GoBack();
        }

        public decimal CapitalBalanceAmount { get => _CapitalBalanceAmount; set { _CapitalBalanceAmount = value; OnPropertyChanged("CapitalBalanceAmount"); } }
        public Keyboard LookupValueKeyboard { get => _LookupValueKeyboard; set { _LookupValueKeyboard = value; OnPropertyChanged("LookupValueKeyboard"); } }

        /// <summary>
        /// Builds the validatable objects and their rules. LoanTermPeriodicity starts without
        /// rules; the loan calculation adds its range rule once the maximum term is known.
        /// </summary>
        private void AddValidations()
        {
            _LookupValue = new ValidatableObject<string>();
            _LookupValue.Validations.Add(new IsNotNullOrEmptyRule<string>() { ValidationMessage = "Número de Servicio es requerido" });

            _Amount = new ValidatableObject<decimal>();
            // The amount must be at least 1, with no practical upper bound.
            _Amount.Validations.Add(new IsValidRangeRule<decimal>() { MinValue = 1, MaxValue = decimal.MaxValue, Type = NumberType.Amount });

            _FromSelectedAccountID = new ValidatableObject<int?>();
            _FromSelectedAccountID.Validations.Add(new IsNotSelectedRule<int?>() { ValidationMessage = "Cuenta de ahorro requerida" });

            _LookupKeySelectedID = new ValidatableObject<int?>();
            _LookupKeySelectedID.Validations.Add(new IsNotSelectedRule<int?>() { ValidationMessage = "Tipo de Búsqueda Requerida" });

            LoanTermPeriodicity = new ValidatableObject<float?>();
        }

        /// <summary>
        /// In loan mode the loan is recalculated first, so the loan fields sent come from a fresh
        /// response. That call takes and releases IsBusy itself, so the busy check follows it;
        /// setting IsBusy earlier would make the calculation return null and end the payment.
        /// </summary>
        private async Task ProcessPaymentTapCommandAsync()
        {
            List<Task> tasks = new List<Task>();
            PublicServicePaymentAppResponse loanResponse = null;
            if (IsLoanChecked)
            {
                loanResponse = await LoanPaymentModeSelectedCommandAsync();
                if (loanResponse == null)
                {
                    return;
                }
                await Task.WhenAll();
            }
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // The user confirms before validation runs, so a rejected payment shows its alert
            // after the confirmation.
            if (!await Dialogs.ConfirmAsync(new ConfirmConfig
            {
                CancelText = "Cancelar",
                Message = "Esta seguro que desea procesar el pago?",
                OkText = "Confirmar"
            }))
            {
                IsBusy = false;
                return;
            }

            if (!ValidatePayment())
            {
                IsBusy = false;
                return;
            }
            PublicServicePaymentAppResponse data;
            try
            {
                AnalyticsService.TrackEvent("Procesando Pago de servicios publicos",
                new Dictionary<string, string> {
                {"Method", "ViewModel.ProcessPaymentTapCommandAsync()" }
                });

                using (Dialogs.Loading("Procesando Pago..."))
                {
                    // A null id here throws and lands in the catch with the generic alert;
                    // ValidatePayment checks the account id and lookup value, not these ids.
                    PublicServicePaymentAppRequest request = new PublicServicePaymentAppRequest()
                    {
                        ESRV_ServicePaymentDefinition_Id = SelectedServiceDefinitionID.Value.Value,
                        ESRV_ServicePaymentDefinitionLookupKey_Id = LookupKeySelectedID.Value.Value,
                        LookupValue = LookupValue.Value,
                        TransactionAmount = Amount.Value,
                        ProgrammingAlias = ServicePaymentDefinitionSelected.ProgrammingAlias
                    };

                    // Savings wins when both modes are checked. The else branch only runs in loan
                    // mode, because ValidatePayment requires a mode, so loanResponse is set there.
                    if (IsSavChecked) { request.SAV_SavingsAccount_Id = _FromSelectedAccountID.Value.Value; }
                    else
                    {
                        request.LOAN_LoanType_Id = loanResponse.LOAN_LoanType_Id;
                        request.LoanTermPeriodicity = _LoanTermPeriodicity.Value;
                        request.LoanMonthlyPayment = loanResponse.LoanMonthlyPayment;
                        request.AutomaticCharges = loanResponse.AutomaticCharges;
                    }
                    // Only the first pending voucher's id is sent, matching the amount taken from
                    // it during the search.
                    if (IsPublicService)
                    {
                        List<long> list = new List<long>();
                        list.Add(PendingVouchers[0].ESRV_BNCR_PendingVoucherResponseItem_Id.Value);
                        request.ESRV_BNCR_PendingVoucherResponseItemPaymentList = list;
                    }
                    data = await _ApiDataService.ProcessPayment(request);
                }
                if (data.SessionTag.IsSuccessFull)
                {
                    await Dialogs.AlertAsync("Pago Procesado con éxito");

                    // With a cash voucher the page stays open behind the invoice popup, whose
                    // close command then leaves it; without one the page goes back at once.
                    if (!string.IsNullOrEmpty(data.CashVoucher))
                    {
                        PopupInvoicePage popupPage = new PopupInvoicePage(data.CashVoucher)
                        {
                            BindingContext = this
                        };
                        await PopupNavigation.Instance.PushAsync(popupPage);
                    }
                    else
                    {
                        await NavService.GoBack();
                    }
                }
                else
                {
                    await ShowMessageAsync(data?.SessionTag, false);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                {"Method", "ViewModel.ProcessPaymentTapCommandAsync()" }
                });
                // Once the call throws, the outcome is unknown, so the alert asks the user to
                // check their movements before retrying.
                await Dialogs.AlertAsync("No se pudo confirmar el pago, verifique sus movimientos antes de intentarlo nuevamente");
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, most with an alert: a pending voucher
        /// for public services, the lookup value, a payment mode, the amount, then funds for the
        /// chosen mode.
        /// </summary>
        private bool ValidatePayment()
        {
            bool isValid = true;
            if (IsPublicService && PendingVouchers.Count == 0)
            {
                Dialogs.Alert("No ha recibos pendientes...");
                return false;
            }
            if (!LookupValue.Validate())
            {
                return false;
            }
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
                {
                    return false;
                }

                // Example: amount 10000 with charges 250 needs a capital balance of at least
                // 10250; an equal balance passes.
                if (CapitalBalanceAmount < (Amount.Value + (TotalCharges)))
                {
                    Dialogs.Alert("Fondos en cuenta de ahorros insuficientes...");
                    return false;
                }
            }
            // The same sum against the loan's maximum available amount from the last calculation.
            if (IsLoanChecked && (LoanMaximumAvailableAmount < ((Amount.Value + (TotalCharges)))))
            {
                Dialogs.Alert("Monto disponible de crédito insuficiente...");
                return false;
            }
            return isValid;
        }

        /// <summary>
        /// Loads the service definitions and favorites into ServicePaymentData; when IsBusy is set
        /// it does nothing, and Init does not retry.
        /// </summary>
        private async Task LoadServices()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            try
            {
                using (Dialogs.Loading("Obteniendo Servicios..."))
                {
                    AnalyticsService.TrackEvent("Cargando Tipos de Servicios",
                    new Dictionary<string, string> {
                {"Method", "ViewModel.LoadServices()" }
                    });
                    BaseRequest request = new BaseRequest();
                    ServicePaymentData = await _ApiDataService.GetServicePaymentDefinitions(request);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
               {"Method", "ViewModel.LoadServices()" }
                });
            }
            finally
            {
                IsBusy = false;
            }
            // A thrown call leaves ServicePaymentData null, so the next Init loads again; an
            // unsuccessful response is kept and prevents reloading.
            if (ServicePaymentData?.SessionTag?.IsSuccessFull != true)
            {
                Dialogs.Alert(ServicePaymentData?.SessionTag?.Message ?? "No se pudieron obtener los servicios");
            }
        }

        /// <summary>
        /// Fetches the lookup keys and, for the recharge service, the currency denominations of the
        /// given definition, and sets which amount input the page shows.
        /// </summary>
        private async Task LoadServiceAdditionalData(ServicePaymentDefinition servicePaymentDefinition)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            PublicServicePaymentAppResponse response = null;

            try
            {
                AnalyticsService.TrackEvent("Cargando Datos Adicionales del tipo de servicio",
                new Dictionary<string, string> {
                {"Method", "ViewModel.LoadServiceAdditionalData()" }
                    });
                PublicServicePaymentAppRequest request = new PublicServicePaymentAppRequest()
                {
                    ESRV_ServicePaymentDefinition_Id = servicePaymentDefinition.ESRV_ServicePaymentDefinition_Id.Value
                };
                response = await _ApiDataService.GetServicePaymentAdditionalData(request);
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                {"Method", "ViewModel.LoadServiceAdditionalData()" }
                });
            }
            finally
            {
                IsBusy = false;
            }
            // Set whatever the outcome, so after a failure the amount entry shows once a key is
            // selected and the denominations stay hidden.
            IsAmountSectionAvailable = true;
            IsMoneyDenominationsAvailable = false;
            if (response?.SessionTag?.IsSuccessFull == true)
            {

                // Success replaces the lookup keys and resets the denominations and keyboard
                // before the recharge case changes them.
                LookupKeys = new ObservableCollection<ServicePaymentDefinitionLookupKey>(response.LookupKeys);
                CurrencyDenominations.Clear();
                LookupValueKeyboard = Keyboard.Plain;

                // The recharge service takes a numeric lookup value and, when the response has
                // denominations, shows them in place of the free amount entry.
                if (servicePaymentDefinition.ProgrammingAlias == "TELEDOLAR_RECHARGE")
                {
                    LookupValueKeyboard = Keyboard.Numeric;
                    CurrencyDenominations = new ObservableCollection<ServicePaymentDefinitionCurrencyDenomination>(response.CurrencyDenomitations);
                    if (CurrencyDenominations.Count > 0)
                    {
                        IsAmountSectionAvailable = false;
                        IsMoneyDenominationsAvailable = true;
                    }
                }
            }
            else
            {
                Dialogs.Alert(response?.SessionTag?.Message ?? "No se pudieron obtener los datos del servicio");
            }
        }

        /// <summary>
        /// Plain property without change notification.
        /// </summary>
        public PublicServicePaymentAppResponse ServicePaymentData { get => _ServicePaymentData; set => _ServicePaymentData = value; }

        /// <summary>
        /// Loads services only while none are held; later Init calls reuse the loaded data.
        /// </summary>
        public override async Task Init()
        {
            List<Task> tasks = new List<Task>();

            if (ServicePaymentData == null)
            {
                await LoadServices();
            }
        }


        /// <summary>
        /// Keeps only account types that allow withdrawal requests. The list is cleared first, so a
        /// failure leaves it empty, and LoadSavingAccounts then finds no accounts.
        /// </summary>
        private async Task LoadSavingsAccountTypes()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            SavingTypes.Clear();
            SavingsAccountTypeAppResponse response = null;

            try
            {
                AnalyticsService.TrackEvent("Cargando Tipos de Cuentas",
                    new Dictionary<string, string> {
                {"Method", "ViewModel.LoadSavingsAccountTypes()" }
                    });
                BaseRequest request = new BaseRequest();
                response = await _ApiDataService.GetSavingsAccountTypeList(request);
                if (response.SessionTag.IsSuccessFull)
                {
                    SavingTypes = new List<SavingAccountTypeItem>(response.ItemList.Where(x => x.SavingsOnlineServiceDefinition_AllowWithdrawalRequest == 1));
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                   {"Method", "ViewModel.LoadSavingsAccountTypes()" }
                });
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Loads the customer's savings accounts and keeps only those whose type is allowed and
        /// active, for the savings selection modal.
        /// </summary>
        private async Task LoadSavingAccounts()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            FromSavingsAccount.Clear();

            SavingsAccountAppResponse response = null;
            try
            {
                using (Dialogs.Loading("Cargando Cuentas..."))
                {
                    AnalyticsService.TrackEvent("Cargando Cuentas de ahorro para Pago de Servicios Publicos",
                    new Dictionary<string, string> {
                {"Method", "ViewModel.LoadSavingAccounts()" }
                    });
                    BaseRequest request = new BaseRequest();
                    response = await _ApiDataService.GetCustomerSavings(request);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                   {"Method", "ViewModel.LoadSavingAccounts()" }
                });
            }
            finally
            {
                IsBusy = false;
            }

            if (response?.SessionTag?.IsSuccessFull == true)
            {
                // Inner join of allowed types and customer accounts on account type id, filtered
                // again on the withdrawal and active flags; accounts whose type is missing from
                // SavingTypes are dropped. The cast gives both key selectors the same int? type.
                FromSavingsAccount = SavingTypes.Join(response.Savings,
                    x => x.SAV_SavingsAccountType_Id,
                    y => (int?)y.SAV_SavingsAccountType_Id,
                    (x, y) => new { x, y }).Where(a => a.x.SavingsOnlineServiceDefinition_AllowWithdrawalRequest == 1 && a.x.SavingsAccountType_Active == 1).Select(a => a.y).ToList();

                // With no usable account, both modes are unchecked, which also collapses the loan
                // section.
                if (FromSavingsAccount.Count == 0)
                {
                    await Dialogs.AlertAsync("No tiene cuentas de ahorro que con saldo que permitan retiro");
                    IsSavChecked = false;
                    IsLoanChecked = false;
                }
            } else
            {
                await ShowMessageAsync(response?.SessionTag, false);
            }
        }
    }
}
