/*
 * Runs the screen for asking to withdraw money from a savings account. It loads the account types,
 * savings accounts, payment modes and banking accounts from the API service. The user picks a
 * source account, a payment mode and a destination banking account through modal pickers, and the
 * screen validates the capital, interest and description entered. Picker results come back through
 * one-shot MessagingCenter subscriptions that set the selected-item properties, and those setters
 * update the ID validatables, the amount rules and which sections are visible. The picker and save
 * commands and the loaders check the base IsBusy flag so they cannot run over each other; loaders
 * and calculations set it and clear it in finally. Saving asks the API to calculate the withdrawal
 * and, unless the projected balances are negative, opens a confirmation modal with everything that
 * was collected.
 */
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Helpers.Validations;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    /// <summary>
    /// View model for the withdrawal form; the constructor wires commands and validations, and Init
    /// loads the data the pickers need.
    /// </summary>
    public class WithdrawalSavingsAccountsViewModel : BaseViewModel
    {
        /// <summary>
        /// API gateway used for every remote call here: account types, savings, payment modes,
        /// banking accounts and both calculation endpoints.
        /// </summary>
        readonly IApiDataService _ApiDataService;

        #region Properties

        /// <summary>
        /// Capital to withdraw; its range rule is rebuilt each time a source account is picked,
        /// because it depends on that account's available balance.
        /// </summary>
        ValidatableObject<decimal> _Amount;
        /// <summary>
        /// Interest to withdraw; it only gets a range rule when the interest section is shown for
        /// the chosen account.
        /// </summary>
        ValidatableObject<decimal> _InterestAmount;
        List<BankingAccountItem> _BankingAccounts = new List<BankingAccountItem>();
        BankingAccountItem _BankingAccountSelected;
        decimal _CapitalAvailableAmount;
        decimal _CapitalBalanceAmount;
        decimal _CapitalHoldAmount;
        ValidatableObject<string> _Description;
        SavingsAccountItem _FromSavingSelected;
        /// <summary>
        /// Holds the chosen source account id so the "Cuenta Requerida" rule can check it; it is
        /// filled from the FromSavingSelected setter.
        /// </summary>
        ValidatableObject<int?> _FromSelectedAccountID;
        bool _IsBankingAccountSectionVisible;
        bool _IsButtonEnabled;
        bool _IsInterestBalanceVisible;
        ObservableCollection<PaymentModeItem> _PaymentModeList = new ObservableCollection<PaymentModeItem>();
        PaymentModeItem _PaymentModeSelected;
        /// <summary>
        /// Id of the chosen payment mode; the placeholder entry carries 0, and the
        /// IsNotSelectedRule added in AddValidations judges that value.
        /// </summary>
        ValidatableObject<int> _PaymentModeSelectedID;
        /// <summary>
        /// Destination banking account id; the BankingAccountSelected setter sets it to null when
        /// the placeholder (id 0) is chosen.
        /// </summary>
        ValidatableObject<long?> _SelectedBankingAccountID;

        public decimal LastAmountCalculated { get; set; }

        public Command SaveSavingTapCommand { get; set; }
        public Command CancelSavingTapCommand { get; set; }
        public Command FromSavingSelectionCommand { get; set; }
        public Command ToSavingSelectionCommand { get; set; }
        public Command ValidateDescriptionCommand { get; set; }
        public Command ValidateAmountCommand { get; set; }
        public Command ValidateFromSelectedAccountCommand { get; set; }
        public Command BankingAccountSelectionCommand { get; set; }
        public Command ValidateSelectedPaymentModeCommand { get; set; }

        /// <summary>
        /// Source accounts offered in the picker, built in LoadSavingAccounts by joining the
        /// savings returned by the API with SavingTypes.
        /// </summary>
        public List<SavingsAccountItem> FromSavingsAccount { get; set; }
        public List<SavingAccountTypeItem> SavingTypes { get; set; }
        public List<BankingAccountItem> BankingAccounts 
        {
            get => _BankingAccounts;
            set
            {
                _BankingAccounts = value;
                OnPropertyChanged(nameof(BankingAccounts));
            }
        }
        public ObservableCollection<PaymentModeItem> PaymentModeList 
        {
            get => _PaymentModeList;
            set
            {
                _PaymentModeList = value;
                OnPropertyChanged(nameof(PaymentModeList));
            }
        }
        /// <summary>
        /// Full payment-mode list from the API with the placeholder at index 0; PaymentModeList is
        /// rebuilt from it whenever "TTR" has to be hidden or shown again.
        /// </summary>
        public List<PaymentModeItem> PaymentModeOriginalList { get; set; }
        public bool IsBankingAccountSectionVisible
        {
            get => _IsBankingAccountSectionVisible;
            set
            {
                _IsBankingAccountSectionVisible = value;
                OnPropertyChanged(nameof(IsBankingAccountSectionVisible));
            }
        }
        private decimal _InterestBalance;
        public decimal InterestBalance
        {
            get => _InterestBalance;
            set
            {
                _InterestBalance = value;
                OnPropertyChanged(nameof(InterestBalance));
            }
        }
        public SavingsAccountItem FromSavingSelected
        {
            get => _FromSavingSelected;
            set 
            { 
                // Each source selection starts from a clean state: the interest section is hidden,
                // and the old amount rules are cleared so limits from the previous account do not
                // carry over.
                _FromSavingSelected = value;
                IsInterestBalanceVisible = false;
                _Amount.Validations.Clear();
                _InterestAmount.Validations.Clear();

                // The constructor placeholder has account id 0, so picking it skips the type
                // lookup and the interest logic below.
                if (_FromSavingSelected != null && _FromSavingSelected.SAV_SavingsAccount_Id != 0)
                {
                    // Single throws if no type in SavingTypes matches, or if more than one does,
                    // so the selected account's type must appear exactly once in the filtered list
                    // loaded by LoadSavingsAccountTypes.
                    SavingType = SavingTypes.Where(x => x.SAV_SavingsAccountType_Id == _FromSavingSelected.SAV_SavingsAccountType_Id).Single();

                    FromSelectedAccountID.Value = _FromSavingSelected.SAV_SavingsAccount_Id;

                    #region Mostrar Retiro de Intereses
                    // The interest section is only considered when there is interest to withdraw.
                    if (_FromSavingSelected.SavingsAccount_InterestBalance > 0)
                    {
                        // With charge method "RIN", interest stays hidden while today is before
                        // the policy date; a missing date becomes DateTime.MaxValue, so with a
                        // null date the section is always hidden for "RIN".
                        if (_FromSavingSelected.SAV_SavingsAccountTypeWithdrawalPolicy_AnticipatedWDChargeMethod == "RIN"
                            && DateTime.Now.Date < _FromSavingSelected.SavingsAccountTypeWithdrawalPolicy_BeforeDate.GetValueOrDefault(DateTime.MaxValue).Date)
                        {
                            IsInterestBalanceVisible = false;
                        }
                        else
                        {
                            // In every other case the balance is shown, unless the type below does
                            // not allow interest withdrawal requests.
                            IsInterestBalanceVisible = true;
                            InterestBalance = _FromSavingSelected.SavingsAccount_InterestBalance;

                            // A flag of 0 on the account type hides the section again, even though
                            // InterestBalance has already been set.
                            if (SavingType.SavingsOnlineServiceDefinition_AllowInterestWithdrawalRequest == 0) 
                            {
                                IsInterestBalanceVisible = false;
                                InterestBalance = _FromSavingSelected.SavingsAccount_InterestBalance;
                            }
                        }
                    }
                    #endregion
                }

                // Capital must lie between 1 and the account's available balance; for example,
                // with 500 available, a value of 0 is below MinValue and 500 equals MaxValue.
                _Amount.Validations.Add(new IsValidRangeRule<decimal>
                {
                    MaxValue = _FromSavingSelected.SavingsAccount_AvailableBalance,
                    MinValue = 1,
                    Type = NumberType.Amount
                });

                // The interest range rule is only added when the section is visible, so hidden
                // interest is never checked against a limit.
                if (_IsInterestBalanceVisible)
                {
                    _InterestAmount.Validations.Add(new IsValidRangeRule<decimal>
                    {
                        MaxValue = _FromSavingSelected.SavingsAccount_InterestBalance,
                        MinValue = 1,
                        Type = NumberType.Amount
                    });
                }

                OnPropertyChanged(nameof(FromSavingSelected)); 
            }
        }
        public BankingAccountItem BankingAccountSelected
        {
            get => _BankingAccountSelected;
            set
            {
                _BankingAccountSelected = value;

                // A null value leaves the id as it was; a non-null placeholder sets it to null, so
                // the banking-account rule sees nothing selected.
                if (_BankingAccountSelected != null)
                {
                    if (_BankingAccountSelected.PERS_BankingAccount_ID != 0)
                    {
                        SelectedBankingAccountID.Value = _BankingAccountSelected.PERS_BankingAccount_ID;
                    }
                    else
                    {
                        SelectedBankingAccountID.Value = null;
                    }
                }   

                OnPropertyChanged(nameof(BankingAccountSelected));
            }
        }
        public PaymentModeItem PaymentModeSelected
        {
            get => _PaymentModeSelected;
            set
            {
                // Picking a payment mode always resets the destination banking account to its
                // placeholder, so a bank account chosen under another mode is never kept.
                _PaymentModeSelected = value;

                if (value != null)
                {
                    _PaymentModeSelectedID.Value = value.DATA_PaymentMode_Id.Value;

                    //Cuenta Bancaria
                    BankingAccountSelected = new BankingAccountItem
                    {
                        PERS_BankingAccount_ID = 0,
                        BankingAccount_CustomerDisplayAccount = "SELECCIONE CUENTA BANCARIA"
                    };

                    // Only the "TRF" and "TTR" short names show the banking account section;
                    // ValidateBankingAccount also requires a bank account only for these two.
                    switch (value.PaymentMode_ShortName)
                    {
                        case "TRF":
                        case "TTR":
                            IsBankingAccountSectionVisible = true;
                        break;
                        default:
                            IsBankingAccountSectionVisible = false;
                        break;
                    }
                }

                OnPropertyChanged(nameof(PaymentModeSelected));
            }
        }
        public ValidatableObject<string> Description
        {
            get => _Description;
            set
            {
                _Description = value;
                OnPropertyChanged(nameof(Description));
            }
        }
        public bool IsButtonEnabled
        {
            get => _IsButtonEnabled;
            set
            {
                _IsButtonEnabled = value;
                OnPropertyChanged(nameof(IsButtonEnabled));
            }
        }
        public ValidatableObject<decimal> Amount
        {
            get => _Amount;
            set
            {               
                _Amount = value;
                OnPropertyChanged(nameof(Amount));
            }
        }
        public ValidatableObject<decimal> InterestAmount
        {
            get => _InterestAmount;
            set
            {              
                _InterestAmount = value;
                OnPropertyChanged(nameof(InterestAmount)); 
            }
        }      
        /// <summary>
        /// Type of the selected source account, set in the FromSavingSelected setter;
        /// LoadBankingAccounts reads its currency to filter banking accounts.
        /// </summary>
        public SavingAccountTypeItem SavingType { get; set; }
        public ValidatableObject<int?> FromSelectedAccountID
        {
            get => _FromSelectedAccountID;
            set
            {
                _FromSelectedAccountID = value;
                OnPropertyChanged(nameof(FromSelectedAccountID)); 
            }
        }
        public ValidatableObject<long?> SelectedBankingAccountID
        {
            get => _SelectedBankingAccountID;
            set
            {
                _SelectedBankingAccountID = value;
                OnPropertyChanged(nameof(SelectedBankingAccountID));
            }
        }
        public ValidatableObject<int> PaymentModeSelectedID
        {
            get => _PaymentModeSelectedID;
            set
            {
                _PaymentModeSelectedID = value;
                OnPropertyChanged(nameof(PaymentModeSelectedID));
            }
        }
        public bool IsInterestBalanceVisible
        {
            get => _IsInterestBalanceVisible;
            set
            {
                _IsInterestBalanceVisible = value;
                OnPropertyChanged(nameof(IsInterestBalanceVisible));
            }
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
        public decimal CapitalHoldAmount
        {
            get => _CapitalHoldAmount;
            set
            {
                _CapitalHoldAmount = value;
                OnPropertyChanged(nameof(CapitalHoldAmount));
            }
        }
        public decimal CapitalAvailableAmount
        {
            get => _CapitalAvailableAmount;
            set
            {
                _CapitalAvailableAmount = value;
                OnPropertyChanged(nameof(CapitalAvailableAmount));
            }
        }
        #endregion

        #region Constructor y Metodos
        /// <summary>
        /// Placeholders are written straight to the backing fields instead of through the setters.
        /// The FromSavingSelected and PaymentModeSelected setters use validatables that do not
        /// exist until AddValidations runs at the end, and AddValidations must stay last.
        /// </summary>
        public WithdrawalSavingsAccountsViewModel(INavService navService, IApiDataService apiDataService, 
            IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) 
            : base(navService, analyticsService, dialogs, dbPathService, data)
        {   
            #region saie_34
            IsInterestBalanceVisible = false;
            IsButtonEnabled = false;

            _ApiDataService = apiDataService;

            //Cuenta Ahorro Origen
            _FromSavingSelected = new SavingsAccountItem
            {
                SAV_SavingsAccountType_Id = 0,
                SavingsAccount_Number = "SELECCIONE CUENTA ORIGEN"
            };

            //Forma de Pago
            _PaymentModeSelected = new PaymentModeItem
            {
                DATA_PaymentMode_Id = 0,
                PaymentMode_Name = "SELECCIONE FORMA DE PAGO"
            };

            //Cuenta Bancaria
            _BankingAccountSelected = new BankingAccountItem
            {
                PERS_BankingAccount_ID = 0,
                BankingAccount_CustomerDisplayAccount = "SELECCIONE CUENTA BANCARIA"
            };

            //Listado de Formas de Pago
            _PaymentModeList = new ObservableCollection<PaymentModeItem>();
            #endregion
            // Each command wraps an async method; the validate commands just run one validatable
            // so the UI can show its message.
            SaveSavingTapCommand = new Command(async () => await SavingTapCommandAsync());
            CancelSavingTapCommand = new Command(async () => await CancelSavingTapCommandAsync());
            SavingTypes = new List<SavingAccountTypeItem>();
            FromSavingsAccount = new List<SavingsAccountItem>();
            _BankingAccounts = new List<BankingAccountItem>();
            ValidateDescriptionCommand = new Command(async () => await ValidateDescriptionCommandAction());
            ValidateAmountCommand = new Command(async () => await ValidateAmountCommandAction());
            ValidateFromSelectedAccountCommand = new Command(async () => await ValidateFromSelectedAccountCommandAction());
            ValidateSelectedPaymentModeCommand = new Command(async () => await ValidateSelectedPaymentModeCommandAction());
            FromSavingSelectionCommand = new Command(async () => await FromSavingSelectionCommandAction());
            IsBankingAccountSectionVisible = false;
            BankingAccountSelectionCommand = new Command(async () => await BankingAccountSelectionCommandAction());
            _InterestBalance = 0;
            // Creates all validatables and their fixed rules; the amount rules are added later,
            // per account.
            AddValidations();
        }

        /// <summary>
        /// Opens the banking-account picker for the chosen payment mode, after reloading the
        /// accounts in the chosen savings type's currency.
        /// </summary>
        private async Task BankingAccountSelectionCommandAction()
        {
            // The IsBusy check stops a second tap from opening the picker while a load or
            // calculation is running.
            if (IsBusy)
                return;

            #region Messaging
            // One-shot subscription: the picker sends the chosen account under
            // "BankingAccountSelection", the setter stores it, and the handler unsubscribes itself
            // so later messages are ignored.
            MessagingCenter.Subscribe<WithdrawalSavingsAccountsViewModel, BankingAccountItem>(this, "BankingAccountSelection", async (sender, obj) =>
            {
                BankingAccountSelected = obj;
                MessagingCenter.Unsubscribe<WithdrawalSavingsAccountsViewModel, BankingAccountItem>(this, "BankingAccountSelection");
            });
            #endregion

            // LoadBankingAccounts sets IsBusy and clears it in finally, so the navigation below is
            // not blocked by it.
            await LoadBankingAccounts();

            BankingAccountSelectionBase bankingAccountSelectionBase = new BankingAccountSelectionBase
            {
                Items = new List<BankingAccountItem>(BankingAccounts),
                ProcessType = BankingAccountModalSelectionType.Withdrawal
            };

            // Payment modes flagged with IsTeledolarSinpePaymentMode == 1 only offer banking
            // accounts where IsSinpeCertified == 1.
            if (PaymentModeSelected.IsTeledolarSinpePaymentMode == 1)
            {
                bankingAccountSelectionBase = new BankingAccountSelectionBase
                {
                    Items = new List<BankingAccountItem>(BankingAccounts.Where(x => x.IsSinpeCertified == 1)),
                    ProcessType = BankingAccountModalSelectionType.Withdrawal
                };
            }

            await NavService.NavigateModalTo<BankingAccountSelectionViewModel, BankingAccountSelectionBase>(bankingAccountSelectionBase);
        }

        /// <summary>
        /// Opens the source-account picker; after a choice, the handler below updates the payment
        /// modes, banking account, capital balance and calculated amounts.
        /// </summary>
        private async Task FromSavingSelectionCommandAction()
        {
            if (IsBusy)
                return;

            #region Messaging
            // One-shot subscription on "SavingSelection", removed at the end of the handler once
            // the whole update has run.
            MessagingCenter.Subscribe<WithdrawalSavingsAccountsViewModel, SavingsAccountItem>(this, "SavingSelection", async (sender, obj) =>
            {
                FromSavingSelected = obj;

                // Accounts whose type has AllowSinpePaymentMode == 0 cannot use "TTR", so it is
                // filtered out; the placeholder stays because its short name is not "TTR". The
                // selection is reset because the old mode may have been removed.
                if (FromSavingSelected.SavingsOnlineServiceDefinition_AllowSinpePaymentMode == 0)
                {
                    PaymentModeList = new ObservableCollection<PaymentModeItem>(PaymentModeOriginalList.Where(x => x.PaymentMode_ShortName != "TTR"));
                    PaymentModeSelected = new PaymentModeItem
                    {
                        DATA_PaymentMode_Id = 0,
                        PaymentMode_Name = "SELECCIONE FORMA DE PAGO"
                    };
                }
                else if (PaymentModeOriginalList != null && PaymentModeList.Count != PaymentModeOriginalList.Count)
                {
                    // Restores the full list when an earlier account had filtered it; for example,
                    // 4 original items against 3 shown differ, so the list is rebuilt and the
                    // selection is reset.
                    PaymentModeList = new ObservableCollection<PaymentModeItem>(PaymentModeOriginalList);
                    PaymentModeSelected = new PaymentModeItem
                    {
                        DATA_PaymentMode_Id = 0,
                        PaymentMode_Name = "SELECCIONE FORMA DE PAGO"
                    };
                }

                // A new source account can change the currency, so any previously chosen banking
                // account is dropped.
                BankingAccountSelected = new BankingAccountItem
                {
                    PERS_BankingAccount_ID = 0,
                    BankingAccount_CustomerDisplayAccount = "SELECCIONE CUENTA BANCARIA"
                };
                SelectedBankingAccountID.Value = _BankingAccountSelected.PERS_BankingAccount_ID;
                // Shows the capital balance of the chosen account right away, before any server
                // calculation.
                CapitalBalanceAmount = FromSavingSelected.SavingsAccount_CapitalBalance;
                await LoadBankingAccounts();
                // Runs the full validation set and, only if all of it passes, asks the server for
                // the hold and available amounts.
                await CalculateAvailableAmountAndTaxes();
                MessagingCenter.Unsubscribe<WithdrawalSavingsAccountsViewModel, SavingsAccountItem>(this, "SavingSelection");
            });
            #endregion

            // The picker gets a copy of FromSavingsAccount, so changes it makes to its list do not
            // touch this view model's list.
            SavingSelectionTypeBase savingSelectionTypeBase = new SavingSelectionTypeBase
            {
                Items = new List<SavingsAccountItem>(FromSavingsAccount),
                ProcessType = SavingModalSelectionType.Withdrawal
            };

            await NavService.NavigateModalTo<SavingAccountSelectionViewModel, SavingSelectionTypeBase>(savingSelectionTypeBase);
        }

        /// <summary>
        /// Closes the modal without saving; no state is reset here.
        /// </summary>
        private async Task CancelSavingTapCommandAsync()
        {
            await NavService.GoBackModal();
        }

        private async Task ValidateFromSelectedAccountCommandAction()
        {
            ValidateFromSelectedAccount();
        }

        /// <summary>
        /// Returns the result of the "Cuenta Requerida" rule for the source account id.
        /// </summary>
        private bool ValidateFromSelectedAccount()
        {
            return _FromSelectedAccountID.Validate();
        }

        private async Task ValidateAmountCommandAction()
        {
            ValidateAmount();
        }

        private async Task ValidateDescriptionCommandAction()
        {
            ValidateDescription();
        }

        private async Task ValidateSelectedPaymentModeCommandAction()
        {
            ValidateSelectedPaymentMode();
        }

        private bool ValidateSelectedPaymentMode()
        {
            return _PaymentModeSelectedID.Validate();
        }

        /// <summary>
        /// Rules fixed for the screen's lifetime; the capital and interest ranges are attached per
        /// account in the FromSavingSelected setter.
        /// </summary>
        private void AddValidations()
        {
            _FromSelectedAccountID = new ValidatableObject<int?>();
            // The account id is nullable, so it can fail the not-empty rule until an account sets
            // it.
            _FromSelectedAccountID.Validations.Add(new IsNotNullOrEmptyRule<int?> { ValidationMessage = "Cuenta Requerida" });

            _PaymentModeSelectedID = new ValidatableObject<int>();
            // The payment mode id is a plain int; the placeholder's 0 is what IsNotSelectedRule
            // checks.
            _PaymentModeSelectedID.Validations.Add(new IsNotSelectedRule<int> { ValidationMessage = "Forma de Pago Requerida" });

            _Description = new ValidatableObject<string>();
            _Amount = new ValidatableObject<decimal>();
            _InterestAmount = new ValidatableObject<decimal>();

            _Description.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Descripción Requerida" });

            _SelectedBankingAccountID = new ValidatableObject<long?>();
            // Nullable so the BankingAccountSelected setter can clear it to null for the
            // placeholder.
            _SelectedBankingAccountID.Validations.Add(new IsNotNullOrEmptyRule<long?> { ValidationMessage = "Cuenta Bancaria Requerida" });
        }

        private bool ValidateDescription()
        {
            return _Description.Validate();
        }

        /// <summary>
        /// Validates the capital and, when interest is shown, also checks how capital and interest
        /// relate in sign.
        /// </summary>
        private bool ValidateAmount()
        {
            // Without the interest section, the capital range rule alone decides the result.
            bool capital = _Amount.Validate();
            bool interes = true;
            bool isValid = capital;

            // Interest is validated as well, so its rule can report its own message.
            if (IsInterestBalanceVisible)
            {
                interes = _InterestAmount.Validate();

                isValid = capital || interes;

                if (_Amount.Value < 0 && _InterestAmount.Value > 0)
                {
                    isValid = false;
                }
                else
                {
                    isValid = true;
                }

                // A positive capital with a negative interest makes the combination fail.
                if (_Amount.Value > 0 && _InterestAmount.Value < 0)
                {
                    isValid = false;
                }
                else
                {
                    isValid = true;
                }

                // When both amounts are zero or negative the check fails, so at least one of them
                // must be positive; for example, capital 0 and interest 25 passes this step.
                if (_Amount.Value <= 0 && _InterestAmount.Value <= 0)
                {
                    isValid = false;
                }

            }

            return isValid;
        }

        /// <summary>
        /// The conditional operator binds looser than &amp;&amp;, so this reads (mode valid
        /// &amp;&amp; mode is "TRF" or "TTR") ? validate bank id : true; any other or invalid mode
        /// passes without a bank account.
        /// </summary>
        private bool ValidateBankingAccount()
        {
            return ValidateSelectedPaymentMode() 
                && (PaymentModeSelected.PaymentMode_ShortName == "TRF" 
                || PaymentModeSelected.PaymentMode_ShortName == "TTR") ? 
                _SelectedBankingAccountID.Validate() : true;
        }

        /// <summary>
        /// Validates the form, asks the server for the withdrawal policy calculation, and opens the
        /// confirmation modal with the result.
        /// </summary>
        private async Task SavingTapCommandAsync()
        {
            // IsBusy blocks double taps; every exit below clears it, either directly or through
            // finally.
            if (IsBusy)
                return;
            IsBusy = true; 

            #region Validacion
            // The || chain short-circuits, so checks after the first failure do not run and their
            // messages are not refreshed.
            if (!ValidateFromSelectedAccount() ||
                !ValidateSelectedPaymentMode() ||
                !ValidateBankingAccount() ||
                !ValidateDescription() || !ValidateAmount())
            {
                IsBusy = false;
                return;
            }
            #endregion

            #region Respuesta
            CalculateSavingsAppResponse calculateSavingsAppResponse = null;
            #endregion

            #region Try Catch
            try
            {
                AnalyticsService.TrackEvent (
                    "Calculando disponible y cargos a cuenta de ahorro",
                    new Dictionary<string, string> {
                        { "Method", "WithdrawalSavingsAccountsViewModel.CalculateAvailableAmountAndTaxes()" }
                });

                // Disposing the loading dialog hides it, so it is gone before any alert or
                // navigation below.
                using (Dialogs.Loading ("Calculando Disponible y Cargos..."))
                {
                    SavingsCalculationAppRequest calculationAppRequest = new SavingsCalculationAppRequest
                    {
                        CapitalToRefund = Amount.Value,
                        DATA_PaymentMode_Id = PaymentModeSelectedID.Value,
                        InterestToRefund = InterestAmount.Value,
                        PERS_BankingAccount_Id = SelectedBankingAccountID.Value ?? 0,
                        SAV_SavingsAccountType_Id = FromSavingSelected.SAV_SavingsAccountType_Id,
                        SAV_SavingsAccount_Id = FromSavingSelected.SAV_SavingsAccount_Id
                    };

                    // The request sends the selected ids and both amounts; a null bank id becomes
                    // 0 when no bank account applies.
                    calculateSavingsAppResponse = await _ApiDataService.CalculateSavingsWithdrawalPolicies(calculationAppRequest);
                }

                // A failed call shows the server's session message and stays on the form.
                if(calculateSavingsAppResponse.SessionTag.IsSuccessFull)
                {
                    // Negative projected capital or interest balances mean the withdrawal does not
                    // fit, so the user is warned and nothing is navigated.
                    if (calculateSavingsAppResponse.NewSavingsAccount_CapitalBalanceP < 0
                        || calculateSavingsAppResponse.NewSavingsAccount_InterestBalanceP < 0)
                     {
                        Dialogs.Alert(new AlertConfig
                        {
                            Title = "Alerta",
                            Message = "Fondos Insuficientes.",
                            OkText = "Aceptar"
                        });

                        // Returning inside try still runs finally, so IsBusy is cleared.
                        return;
                    }
                    
                    // Bundles the selections, the server calculation, and whether interest was
                    // visible, for the confirmation screen.
                    SavingsWithdrawalCalculations savingsWithdrawalCalculations = new SavingsWithdrawalCalculations
                    {
                        BankingAccountSelected = _BankingAccountSelected,
                        FromSavingSelected = _FromSavingSelected,
                        calculateSavingsAppResponse = calculateSavingsAppResponse,
                        PaymentModeSelected = _PaymentModeSelected,
                        Observations = _Description.Value,
                        TransactionAmount = _Amount.Value,
                        InterestAmount=_InterestAmount.Value,
                        SavingType = SavingType,
                        IsInterestBalanceVisible = _IsInterestBalanceVisible
                    };

                    await NavService.NavigateModalTo<WithdrawalSavingsAccountsConfirmationViewModel, SavingsWithdrawalCalculations>(savingsWithdrawalCalculations);
                }
                else
                {
                    await ShowMessageAsync(calculateSavingsAppResponse == null ? null : calculateSavingsAppResponse.SessionTag);
                }
            }
            catch (Exception error)
            {
                AnalyticsService.TrackError (error, new Dictionary<string, string> {
                        { "Method", "ViewModel.LoadSavingsAccountTypes()" }
                });
            }
            finally
            {
                // Always cleared, whether the call succeeded, failed, threw or returned early.
                IsBusy = false;
            }
            #endregion
        }

        /// <summary>
        /// Loads the screen data the first time it is shown; later calls find a non-empty
        /// payment-mode list and do nothing.
        /// </summary>
        public override async Task Init()
        {
            // After a successful load the list holds at least the placeholder, so this block runs
            // again only if an earlier payment-mode load failed and left the list empty.
            if (PaymentModeList.Count == 0)
            {
                // Types must load before accounts, because LoadSavingAccounts joins the savings
                // against SavingTypes.
                if(FromSavingsAccount.Count == 0)
                {
                    await LoadSavingsAccountTypes();
                    await LoadSavingAccounts();
                }

                // Each loader clears IsBusy in finally, so the loaders run one after another
                // without blocking each other.
                await LoadPaymentModes();
                // The button is enabled once the loads finish, whether or not they succeeded.
                IsButtonEnabled = true;
            }
        }

        /// <summary>
        /// Replaces BankingAccounts with the customer's banking accounts in the currency of the
        /// selected savings type; on failure the previous list stays.
        /// </summary>
        private async Task LoadBankingAccounts()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            #region Response
            BankingAccountAppResponse bankingAccountAppResponse = null;
            #endregion

            #region Try Catch
            try
            {
                AnalyticsService.TrackEvent (
                    "Cargando Cuentas Bancarias",
                    new Dictionary<string, string> {
                        { "Method", "WithdrawalSavingsAccountsViewModel.LoadBankingAccounts()" }
                });

                // Needs SavingType, which the FromSavingSelected setter sets when an account is
                // picked.
                BankingAccountAppRequest bankingAccountAppRequest = new BankingAccountAppRequest
                {
                    DATA_CurrencyType_Id = SavingType.DATA_CurrencyType_Id
                };

                bankingAccountAppResponse = await _ApiDataService.LoadBankingAccounts(bankingAccountAppRequest);
                if (bankingAccountAppResponse.SessionTag.IsSuccessFull)
                {
                    // A new list is assigned so the setter raises PropertyChanged.
                    BankingAccounts = new List<BankingAccountItem>(bankingAccountAppResponse.BankingAccountList);
                }
            }
            catch (Exception error)
            {
                AnalyticsService.TrackError(error, new Dictionary<string, string> {
                        { "Method", "ViewModel.LoadSavingsAccountTypes()" }
                });
            }
            finally
            {
                IsBusy = false;
            }
            #endregion
        }
        /// <summary>
        /// Fetches the payment modes allowed for this operation and builds both the original and
        /// the displayed lists with a placeholder first.
        /// </summary>
        private async Task LoadPaymentModes()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            #region Response
            DataPaymentModeAppResponse dataPaymentModeAppResponse = null;
            #endregion

            #region Try Catch
            try
            {
                // The displayed list is emptied before the call, so a failed load leaves it empty
                // and Init will try again next time.
                _PaymentModeList.Clear();

                AnalyticsService.TrackEvent (
                    "Cargando Formas de Pago",
                    new Dictionary<string, string> {
                        { "Method", "WithdrawalSavingsAccountsViewModel.LoadPaymentModes()" }
                });

                // The operation and system codes are sent exactly as the endpoint expects.
                DataPaymentModeAppRequest dataPaymentModeAppRequest = new DataPaymentModeAppRequest 
                {
                    Operation = "REFUND",
                    SystemShortName = "EBANK"
                };

                dataPaymentModeAppResponse = await _ApiDataService.LoadPaymentModes(dataPaymentModeAppRequest);

                if (dataPaymentModeAppResponse.SessionTag.IsSuccessFull)
                {
                    PaymentModeOriginalList = new List<PaymentModeItem>(dataPaymentModeAppResponse.PaymentModeList);
                    // The placeholder at index 0 is the default choice and keeps id 0, so choosing
                    // it does not count as a selected mode.
                    PaymentModeOriginalList.Insert(0, new PaymentModeItem
                    {
                        DATA_PaymentMode_Id = 0,
                        PaymentMode_Name = "SELECCIONE FORMA DE PAGO"
                    });

                    // The displayed collection is a copy, so filtering it for "TTR" never changes
                    // PaymentModeOriginalList.
                    PaymentModeList = new ObservableCollection<PaymentModeItem>(PaymentModeOriginalList);
                }
            }
            catch (Exception error)
            {
                AnalyticsService.TrackError (error, new Dictionary<string, string> {
                        { "Method", "ViewModel.LoadSavingsAccountTypes()" }
                });
            }
            finally
            {
                IsBusy = false;
            }
            #endregion
        }
        /// <summary>
        /// Loads the savings account types and keeps only those that allow withdrawal requests; the
        /// source-account list is built from these.
        /// </summary>
        private async Task LoadSavingsAccountTypes()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            #region Limpieza
            // Cleared up front, so if the call fails no types remain and no accounts will join in
            // LoadSavingAccounts.
            SavingTypes.Clear();
            #endregion

            #region Response
            SavingsAccountTypeAppResponse savingsAccountTypeAppResponse = null;
            #endregion

            #region Try Catch
            try
            {
                AnalyticsService.TrackEvent (
                    "Cargando Tipos de Cuentas",
                    new Dictionary<string, string> {
                        { "Method", "ViewModel.LoadSavingsAccountTypes()" }
                });

                BaseRequest baseRequest = new BaseRequest();

                savingsAccountTypeAppResponse = await _ApiDataService.GetSavingsAccountTypeList(baseRequest);

                if(savingsAccountTypeAppResponse.SessionTag.IsSuccessFull)
                {
                    // Only types with AllowWithdrawalRequest == 1 are kept.
                    SavingTypes = new List<SavingAccountTypeItem>(savingsAccountTypeAppResponse.ItemList.Where(x => x.SavingsOnlineServiceDefinition_AllowWithdrawalRequest == 1));
                }
            }
            catch (Exception error)
            {
                AnalyticsService.TrackError (error, new Dictionary<string, string> {
                        { "Method", "ViewModel.LoadSavingsAccountTypes()" }
                });
            }
            finally
            {
                IsBusy = false;
            }
            #endregion
        }
        /// <summary>
        /// Loads the customer's savings and keeps those whose type is in SavingTypes and is active.
        /// </summary>
        private async Task LoadSavingAccounts()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            #region Limpieza
            // Cleared first, so a failed call leaves no stale accounts to pick.
            FromSavingsAccount.Clear();
            #endregion

            #region Response
            SavingsAccountAppResponse savingsAccountAppResponse = null;
            #endregion

            #region Try Catch
            try
            {
                // The loading dialog covers only the remote call; the response is handled after
                // finally, outside the try.
                using (Dialogs.Loading("Cargando Cuentas..."))
                {
                    AnalyticsService.TrackEvent(
                        "Cargando Cuentas de ahorro para retiro",
                        new Dictionary<string, string> {
                        { "Method", "ViewModel.LoadSavingAccounts()" }
                        });

                    BaseRequest baseRequest = new BaseRequest();
                    savingsAccountAppResponse = await _ApiDataService.GetCustomerSavings(baseRequest);
                }
            }
            catch (Exception error)
            {
                AnalyticsService.TrackError(error, new Dictionary<string, string> {
                        { "Method", "ViewModel.LoadSavingAccounts()" }
                });
            }
            finally
            {
                IsBusy = false;
            }

            // A call that threw leaves the response null, and the else branch shows a message
            // built from null.
            if (savingsAccountAppResponse != null && savingsAccountAppResponse.SessionTag.IsSuccessFull)
            {
                // An inner join, so savings whose type is not in SavingTypes are dropped; the
                // where clause also requires the type to be active and to allow withdrawals.
                FromSavingsAccount = (from x in SavingTypes
                          join y in savingsAccountAppResponse.Savings on x.SAV_SavingsAccountType_Id equals y.SAV_SavingsAccountType_Id
                          select new { x, y }).Where(a => a.x.SavingsOnlineServiceDefinition_AllowWithdrawalRequest == 1 && a.x.SavingsAccountType_Active == 1).Select(a => a.y).ToList();

                // With no eligible accounts the user is told so, and the picker will open empty.
                if (FromSavingsAccount.Count == 0)
                {
                    await Dialogs.AlertAsync("No hay cuenta de ahorros que permitan retiro en este momento...", "Información", "Aceptar");
                }
            }
            else
            {
                await ShowMessageAsync(savingsAccountAppResponse == null ? null : savingsAccountAppResponse.SessionTag);
            }
   
            #endregion
        }

        /// <summary>
        /// Fetches the hold and available capital for the current selections; a source-account pick
        /// triggers it, and it only calls the server when every validation passes.
        /// </summary>
        private async Task CalculateAvailableAmountAndTaxes()
        {
            if (IsBusy)
                return;

            #region Validacion
            // The same checks as saving, but a failure here just skips the calculation without a
            // message of its own.
            if (!ValidateFromSelectedAccount() ||
                !ValidateSelectedPaymentMode() ||
                !ValidateBankingAccount() ||
                !ValidateDescription() || !ValidateAmount())
            {
                return;
            }
            #endregion

            // IsBusy is only set after validation, so the early return above needs no reset.
            IsBusy = true;

            #region Response
            CalculateSavingsAppResponse calculateSavingsAppResponse = null;
            #endregion

            #region Try Catch
            try
            {
                AnalyticsService.TrackEvent (
                    "Calculando disponible y cargos a cuenta de ahorro",
                    new Dictionary<string, string> {
                        { "Method", "WithdrawalSavingsAccountsViewModel.CalculateAvailableAmountAndTaxes()" }
                });

                // Same request shape as saving, but sent to the available-amount endpoint.
                using (Dialogs.Loading ("Calculando Disponible y Cargos..."))
                {
                    SavingsCalculationAppRequest calculationAppRequest = new SavingsCalculationAppRequest
                    {
                        CapitalToRefund = Amount.Value,
                        DATA_PaymentMode_Id = PaymentModeSelectedID.Value,
                        InterestToRefund = InterestAmount.Value,
                        PERS_BankingAccount_Id = SelectedBankingAccountID.Value ?? 0,
                        SAV_SavingsAccountType_Id = FromSavingSelected.SAV_SavingsAccountType_Id,
                        SAV_SavingsAccount_Id = FromSavingSelected.SAV_SavingsAccount_Id
                    };

                    calculateSavingsAppResponse = await _ApiDataService.CalculateAvailableAmountAndTaxes(calculationAppRequest);
                }

                if(calculateSavingsAppResponse.SessionTag.IsSuccessFull)
                {
                    // The available amount shown comes from the response's CapitalBalance field.
                    CapitalHoldAmount = calculateSavingsAppResponse.CapitalHoldAmount;
                    CapitalAvailableAmount = calculateSavingsAppResponse.CapitalBalance;
                }
                else
                {
                    await ShowMessageAsync(calculateSavingsAppResponse == null ? null : calculateSavingsAppResponse.SessionTag);
                }
            }
            catch (Exception error)
            {
                AnalyticsService.TrackError (error, new Dictionary<string, string> {
                        { "Method", "ViewModel.LoadSavingsAccountTypes()" }
                });
            }
            finally
            {
                IsBusy = false;
            }
            #endregion
        }
        #endregion
    }
}
