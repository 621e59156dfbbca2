/*
 * Drives a screen that moves funds between two of the customer's savings accounts. Init loads the
 * account types, then the customer's accounts, and splits them into source and destination lists
 * using each type's send and receive flags. Picking an account opens a modal list and gets the
 * choice back through MessagingCenter. Choosing a source rebuilds the amount range rules and
 * decides whether the interest field can be edited. Saving validates the inputs, asks the API to
 * compute fees and new balances for the source withdrawal, and passes the combined figures to a
 * confirmation modal.
 */
using ebank.Helpers.Validations;
using ebank.Models;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Acr.UserDialogs;
using ebank.DataBase;
using System.Runtime.CompilerServices;

namespace ebank.ViewModels
{
    public class TransferSavingsAccountsViewModel : BaseViewModel
    {
        /// <summary>
        /// Supplies the account type list, the customer's accounts and the withdrawal calculation
        /// that runs before confirmation.
        /// </summary>
        private readonly IApiDataService _ApiDataService;
        /// <summary>
        /// Capital to move. Its range rule is rebuilt each time a source account is chosen, so it
        /// has no rules until then.
        /// </summary>
        private ValidatableObject<decimal> _Amount;
        /// <summary>
        /// Interest to move. Once a source is chosen, it is bounded by that account's interest
        /// balance.
        /// </summary>
        private ValidatableObject<decimal> _InterestAmount;
        private ValidatableObject<string> _Description;
        private SavingsAccountItem _FromSavingSelected;
        /// <summary>
        /// Holds the chosen source account id so that a not-null rule can report a missing
        /// selection. The FromSavingSelected setter fills it.
        /// </summary>
        private ValidatableObject<int?> _FromSelectedAccountID;
        private SavingsAccountItem _ToSavingSelected;
        private ValidatableObject<int?> _ToSelectedAccountID;
        /// <summary>
        /// Bound by the view. It is turned on only at the end of Init, after loading.
        /// </summary>
        private bool _IsButtonEnabled;
        private bool _IsInterestAmountEnabled;
        private bool _IsRetainInterestAmount;
        private bool _IsInterestBalanceVisible;

        public TransferSavingsAccountsViewModel(INavService navService, IApiDataService apiDataService, 
            IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data)
            : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            // Assigned through the property so the view is notified. The two flags at the end of
            // the constructor are set on their fields, without a change notification.
            IsInterestBalanceVisible = false;
            _ApiDataService = apiDataService;
            // The placeholders show a prompt in the pickers. Their account id is left unset, and
            // the selection setters' nonzero-id check treats that as no choice. The field is
            // assigned directly so that the setter does not run before AddValidations, because the
            // setter clears rule lists on the validation objects that AddValidations creates.
            _FromSavingSelected = new SavingsAccountItem { SAV_SavingsAccountType_Id=0, SavingsAccount_Number = "SELECCIONE CUENTA ORIGEN" };
            _ToSavingSelected = new SavingsAccountItem { SAV_SavingsAccountType_Id = 0, SavingsAccount_Number = "SELECCIONE CUENTA DESTINO" };
            SaveSavingTapCommand = new Command(async () => await SavingTapCommandAsync());
            CancelSavingTapCommand = new Command(async () => await CancelSavingTapCommandAsync());

            SavingTypes = new List<SavingAccountTypeItem>();
            FromSavingsAccount = new List<SavingsAccountItem>();
            ToSavingsAccount = new List<SavingsAccountItem>();

            // Let the view check each input as it changes, separately from the full check that
            // runs on save.
            ValidateDescriptionCommand = new Command(async () => await ValidateDescriptionCommandAction());
            ValidateAmountCommand = new Command(async () => await ValidateAmountCommandAction());
            ValidateInterestAmountCommand = new Command(async () => await ValidateInterestAmountCommandAction());
            ValidateFromSelectedAccountCommand = new Command(async () => await ValidateFromSelectedAccountCommandAction());
            ValidateToSelectedAccountCommand = new Command(async () => await ValidateToSelectedAccountCommandAction());
            FromSavingSelectionCommand = new Command(async () => await FromSavingSelectionCommandAction());
            ToSavingSelectionCommand = new Command(async () => await ToSavingSelectionCommandAction());
            // Creates the validatable fields. It must run before any use of the FromSavingSelected
            // setter, which clears and refills their rule lists.
            AddValidations();
            _IsInterestAmountEnabled = true;
            _IsRetainInterestAmount = true;
        }

        #region COMMANDS
        public Command SaveSavingTapCommand { get; set; }
        public Command CancelSavingTapCommand { get; set; }
        public Command FromSavingSelectionCommand { get; set; }
        public Command ToSavingSelectionCommand { get; set; }
        #endregion

        #region VALIDATION COMMANDS
        public Command ValidateDescriptionCommand { get; set; }
        public Command ValidateAmountCommand { get; set; }
        public Command ValidateInterestAmountCommand { get; set; }
        public Command ValidateFromSelectedAccountCommand { get; set; }
        public Command ValidateToSelectedAccountCommand { get; set; }
        #endregion
        #region PROPERTIES
        /// <summary>
        /// Filled by LoadSavingAccounts. Init treats an empty source list as the sign that data
        /// still needs loading.
        /// </summary>
        public List<SavingsAccountItem> FromSavingsAccount { get; set; }
        public List<SavingsAccountItem> ToSavingsAccount { get; set; }
        /// <summary>
        /// Holds the types that can send or receive transfers. Both account lists are joined
        /// against it, so it must be loaded first.
        /// </summary>
        public List<SavingAccountTypeItem> SavingTypes { get; set; }

        public bool IsButtonEnabled
        {
            get { return _IsButtonEnabled; }
            set { _IsButtonEnabled = value; OnPropertyChanged(); }
        }

        public bool IsInterestAmountEnabled
        {
            get { return _IsInterestAmountEnabled; }
            set { _IsInterestAmountEnabled = value; OnPropertyChanged(); }
        }

        public bool IsRetainInterestAmount
        {
            get { return _IsRetainInterestAmount; }
            set { _IsRetainInterestAmount = value; OnPropertyChanged(); }
        }

        public SavingsAccountItem FromSavingSelected
        {
            get { return _FromSavingSelected; }
            set
            {
                _FromSavingSelected = value;

                // The rules are cleared before new ones are added, so choosing another source
                // replaces the range instead of stacking a second one.
                _Amount.Validations.Clear();
                _InterestAmount.Validations.Clear();
                // A null value or the placeholder skips the type lookup and leaves SavingType as
                // it was. Single expects exactly one entry in SavingTypes with the account's type
                // id.
                if (_FromSavingSelected != null && _FromSavingSelected.SAV_SavingsAccount_Id !=0)
                {
                    SavingType = SavingTypes.Where(x => x.SAV_SavingsAccountType_Id == _FromSavingSelected.SAV_SavingsAccountType_Id).Single();
                    FromSelectedAccountID.Value = _FromSavingSelected.SAV_SavingsAccount_Id;
                    // The interest balance is shown only when the chosen source has interest to
                    // move.
                    if (_FromSavingSelected.SavingsAccount_InterestBalance > 0)
                    {
                        IsInterestBalanceVisible = true;
                    }
                }


                // Capital may range from 1 up to the available balance, for example 1 to 500 for
                // an available balance of 500. Monthly amount mode M limits it to whole positive
                // numbers.
                _Amount.Validations.Add(new IsValidRangeRule<decimal>
                {
                    MaxValue = _FromSavingSelected.SavingsAccount_AvailableBalance,
                    MinValue = 1,
                    Type = SavingType.SavingsOnlineServiceDefinition_MonthlyAmountMode == "M" ? NumberType.WholeNumberPositive : NumberType.WholeInfinity
                });

                // Uses the same lower bound and number type, capped at the interest balance, for
                // example 1 to 35 when 35 of interest has accrued.
                _InterestAmount.Validations.Add(new IsValidRangeRule<decimal>
                {
                    MaxValue = _FromSavingSelected.SavingsAccount_InterestBalance,
                    MinValue = 1,
                    Type = SavingType.SavingsOnlineServiceDefinition_MonthlyAmountMode == "M" ? NumberType.WholeNumberPositive : NumberType.WholeInfinity
                });
                if (_FromSavingSelected.SavingsAccountTypeInterestInfo_AccumulationMode != "IND")
                { 
                  
                    IsInterestAmountEnabled = false;
                }
                // The editable state comes from a chain of checks in which later ones override
                // earlier ones. RIN before the policy's BeforeDate locks the interest field and
                // otherwise it is unlocked. COM before that date unlocks it, and CAP locks it in
                // every case.
                if (FromSavingSelected.SAV_SavingsAccountTypeWithdrawalPolicy_AnticipatedWDChargeMethod == "RIN"
                    && DateTime.Now.Date < FromSavingSelected.SavingsAccountTypeWithdrawalPolicy_BeforeDate.Value)
                {
                    IsInterestAmountEnabled = false;
                }
                else
                {
                    IsInterestAmountEnabled = true;
                }
                // COM with today's date before BeforeDate enables the field, the same outcome as
                // the non-RIN branch above.
                if (FromSavingSelected.SAV_SavingsAccountTypeWithdrawalPolicy_AnticipatedWDChargeMethod == "COM")
                {
                    if (DateTime.Now.Date < FromSavingSelected.SavingsAccountTypeWithdrawalPolicy_BeforeDate.Value.Date)
                    {
                        
                        IsInterestAmountEnabled = true;
                    }
                }if (FromSavingSelected.SavingsAccountTypeInterestInfo_AccumulationMode == "CAP")
                {
                    
                    // This check runs last, so CAP accumulation disables interest whatever the
                    // withdrawal policy says.
                    IsInterestAmountEnabled = false;
                }
               

                // Raised after all dependent state is set, so bindings read the updated rules and
                // flags.
                OnPropertyChanged();
            }
        }

        public SavingsAccountItem ToSavingSelected
        {
            get { return _ToSavingSelected; }
            set
            {
                _ToSavingSelected = value;
                if (_ToSavingSelected != null && _ToSavingSelected.SAV_SavingsAccount_Id != 0)
                {
                    // Unlike the source setter, this setter touches no amount rules. It does
                    // overwrite SavingType with the destination's type, so SavingType reflects
                    // whichever account was chosen last.
                    SavingType = SavingTypes.Where(x => x.SAV_SavingsAccountType_Id == _ToSavingSelected.SAV_SavingsAccountType_Id).Single();
                    ToSelectedAccountID.Value = _ToSavingSelected.SAV_SavingsAccount_Id;
                }
                
                OnPropertyChanged();
            }
        }
        public ValidatableObject<string> Description
        {
            get { return _Description; }
            set { _Description = value; OnPropertyChanged(); }
        }
        public ValidatableObject<decimal> Amount
        {
            get { return _Amount; }
            set
            {
                _Amount = value;
                OnPropertyChanged();
            }
        }

        public ValidatableObject<decimal> InterestAmount
        {
            get { return _InterestAmount; }
            set
            {
                _InterestAmount = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The type of the most recently chosen account. The source setter reads its monthly amount
        /// mode, and the save step passes it to the confirmation screen.
        /// </summary>
        public SavingAccountTypeItem SavingType { get; set; }

        public ValidatableObject<int?> FromSelectedAccountID
        {
            get { return _FromSelectedAccountID; }
            set
            {
                _FromSelectedAccountID = value;
                OnPropertyChanged();
            }
        }

        public ValidatableObject<int?> ToSelectedAccountID
        {
            get { return _ToSelectedAccountID; }
            set
            {
                _ToSelectedAccountID = value;
                OnPropertyChanged();
            }
        }

        public bool IsInterestBalanceVisible
        {
            get { return _IsInterestBalanceVisible; }
            set
            {
                _IsInterestBalanceVisible = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region METHODS
        private async Task FromSavingSelectionCommandAction()
        {
            if (IsBusy)
            {
                return;
            }
            // Removes any earlier handler for this message, whichever picker registered it, so
            // that only the current picker receives the result.
            MessagingCenter.Unsubscribe<TransferSavingsAccountsViewModel, SavingsAccountItem>(this, "SavingSelection");
            MessagingCenter.Subscribe<TransferSavingsAccountsViewModel, SavingsAccountItem>(this, "SavingSelection", (sender, obj) =>
            {
                FromSavingSelected = obj;
                // The handler removes itself after the first selection, so later messages with
                // this key are ignored until a picker is opened again.
                MessagingCenter.Unsubscribe<TransferSavingsAccountsViewModel, SavingsAccountItem>(this, "SavingSelection");
            });

            // A new list is passed, so changes the modal makes to the list itself do not reach
            // FromSavingsAccount.
            SavingSelectionTypeBase savingSelectionTypeBase = new SavingSelectionTypeBase
            {
                Items = new List<SavingsAccountItem>(FromSavingsAccount),
                ProcessType = SavingModalSelectionType.Transfer
            };

            await NavService.NavigateModalTo<SavingAccountSelectionViewModel, SavingSelectionTypeBase>(savingSelectionTypeBase);
        }

        private async Task ToSavingSelectionCommandAction()
        {
            if (IsBusy)
            {
                return;
            }
            MessagingCenter.Unsubscribe<TransferSavingsAccountsViewModel, SavingsAccountItem>(this, "SavingSelection");
            MessagingCenter.Subscribe<TransferSavingsAccountsViewModel, SavingsAccountItem>(this, "SavingSelection", (sender, obj) =>
            {
                ToSavingSelected = obj;
                MessagingCenter.Unsubscribe<TransferSavingsAccountsViewModel, SavingsAccountItem>(this, "SavingSelection");
            });

            // The destination list leaves out the current source account. With no source, the ?? 0
            // fallback excludes only an id of 0.
            SavingSelectionTypeBase savingSelectionTypeBase = new SavingSelectionTypeBase
            {
                Items = new List<SavingsAccountItem>(ToSavingsAccount.Where(x => x.SAV_SavingsAccount_Id != (FromSavingSelected?.SAV_SavingsAccount_Id ?? 0))),
                ProcessType = SavingModalSelectionType.Transfer
            };

            await NavService.NavigateModalTo<SavingAccountSelectionViewModel, SavingSelectionTypeBase>(savingSelectionTypeBase);
        }

        /// <summary>
        /// Closes the modal without saving anything.
        /// </summary>
        private async Task CancelSavingTapCommandAsync()
        {
            await NavService.GoBackModal();
        }

        /// <summary>
        /// These command wrappers discard the result. The returned flag matters only to
        /// SavingTapCommandAsync.
        /// </summary>
        private async Task ValidateToSelectedAccountCommandAction()
        {
            ValidateToSelectedAccount();
        }

        private bool ValidateToSelectedAccount()
        {
            return _ToSelectedAccountID.Validate();
        }

        private async Task ValidateFromSelectedAccountCommandAction()
        {
            ValidateFromSelectedAccount();
        }

        private bool ValidateFromSelectedAccount()
        {
            return _FromSelectedAccountID.Validate();
        }

        private async Task ValidateAmountCommandAction()
        {
            ValidateAmount();
        }

        private async Task ValidateInterestAmountCommandAction()
        {
            ValidateInterestAmount();
        }

        private async Task ValidateDescriptionCommandAction()
        {
            ValidateDescription();
        }

        /// <summary>
        /// Only the account ids and the description get fixed rules here. Amount and InterestAmount
        /// start with none and get their range rules from the source account setter.
        /// </summary>
        private void AddValidations()
        {
            _FromSelectedAccountID = new ValidatableObject<int?>();
            _FromSelectedAccountID.Validations.Add(new IsNotNullOrEmptyRule<int?> { ValidationMessage = "Cuenta Requerida" });

            _ToSelectedAccountID = new ValidatableObject<int?>();
            _ToSelectedAccountID.Validations.Add(new IsNotNullOrEmptyRule<int?> { ValidationMessage = "Cuenta Requerida" });

            _Description = new ValidatableObject<string>();
            _Amount = new ValidatableObject<decimal>();
            _InterestAmount = new ValidatableObject<decimal>();

            _Description.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Descripción Requerida" });
        }

        private bool ValidateDescription()
        {
            return _Description.Validate();
        }

        /// <summary>
        /// Allows a transfer that carries only interest. When interest is above zero and capital is
        /// zero, capital is not checked. For example, capital 0 with interest 20 passes here, and
        /// InterestAmount is still checked against its range. Capital 0 with interest 0 runs the
        /// capital rule.
        /// </summary>
        private bool ValidateAmount()
        {
            if (_InterestAmount.Value > 0 && _Amount.Value == 0)
            { return true; }
            else 
            return _Amount.Validate();
        }
        /// <summary>
        /// Mirrors ValidateAmount: capital alone, for example 250 with interest 0, skips the
        /// interest rule.
        /// </summary>
        private bool ValidateInterestAmount()
        {
            if (_Amount.Value > 0 && _InterestAmount.Value == 0)
            { return true; }
            else 
            return _InterestAmount.Validate();
        }

        private async Task SavingTapCommandAsync()
        {
            // The checks run in order and stop at the first failure, so only the fields up to that
            // point show messages.
            if (!ValidateFromSelectedAccount() || !ValidateToSelectedAccount() || !ValidateDescription() || !ValidateAmount() || !ValidateInterestAmount())
            {
                return;
            }

            // Same-account transfers are rejected here even though the destination list omits the
            // source at picking time. The source can be changed after the destination is chosen.
            if (FromSavingSelected.SAV_SavingsAccount_Id == ToSavingSelected.SAV_SavingsAccount_Id)
            {
                await Dialogs.AlertAsync(new AlertConfig
                {
                    Message = "Cuenta Origen y Destino Deben Ser Diferentes",
                    OkText = "Aceptar",
                    Title = "Atención"
                }); return;
            }

            // The busy check comes after validation. A repeated tap while a calculation runs still
            // validates but sends nothing.
            if (IsBusy)
            {
                return;
            }

            CalculateSavingsAppResponse response = null;
            IsBusy = true;
            try
            {
                AnalyticsService.TrackEvent("Calculando disponible y cargos a cuenta de ahorro origen",
                    new Dictionary<string, string> { { "Method", "TransferSavingsAccountsViewModel.SavingTapCommandAsync()" } });
                using (Dialogs.Loading("Calculando Disponible y Cargos...", null, null, true))
                {
                    // Only the capital amount and the source account are sent. Interest to refund
                    // and the payment and banking ids are sent as zero.
                    var request = new SavingsCalculationAppRequest
                    {
                        CapitalToRefund = Amount.Value,
                        DATA_PaymentMode_Id = 0,
                        InterestToRefund = 0,
                        PERS_BankingAccount_Id = 0,                        
                        SAV_SavingsAccountType_Id = FromSavingSelected.SAV_SavingsAccountType_Id,                        
                        SAV_SavingsAccount_Id = FromSavingSelected.SAV_SavingsAccount_Id                        
                    };

                    response = await _ApiDataService.CalculateSavingsWithdrawalPolicies(request);
                }
                // A failed session tag is shown to the user, and the success check after the try
                // block then stops the flow.
                if (!response.SessionTag.IsSuccessFull)
                {
                    await ShowMessageAsync(response?.SessionTag);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingsAccountTypes()" } });
            }
            finally
            {
                // Cleared in finally so that an API error does not leave later commands blocked by
                // their IsBusy guards.
                IsBusy = false;
            }

            if (response != null && response.SessionTag.IsSuccessFull)
            {

                // Source balances come from the API response, while destination balances are
                // computed here. For example, a capital balance of 1,000 plus 250 gives 1,250, and
                // interest of 10 plus 5 gives 15.
                var transferSavings = new SavingsTransferCalculations
                {
                    WithdrawalCalculations = response,
                    CommissionAmount = response.FeeAmount,
                    FromNewCapitalBalance = response.NewSavingsAccount_CapitalBalanceP,
                    FromSavingSelected = FromSavingSelected,
                    ToSavingSelected = ToSavingSelected,
                    ToNewCapitalBalance = ToSavingSelected.SavingsAccount_CapitalBalance + Amount.Value,
                    TransactionAmount = Amount.Value,
                    TransferDetail = _Description.Value,
                    SavingType = SavingType,
                    InterestAmountTransaction=_InterestAmount.Value,
                    NewInterestBalance = response.NewSavingsAccount_InterestBalanceP,
                    ToNewInterestBalance= ToSavingSelected.SavingsAccount_InterestBalance + InterestAmount.Value,
                };
                // RIN before BeforeDate means the whole interest balance is held back and interest
                // cannot be moved. The new interest balance is the interest balance less the fee.
                if (FromSavingSelected.SAV_SavingsAccountTypeWithdrawalPolicy_AnticipatedWDChargeMethod == "RIN"
                    && DateTime.Now.Date < FromSavingSelected.SavingsAccountTypeWithdrawalPolicy_BeforeDate.Value)
                {
                    transferSavings.RetainInterestBalance= Math.Round(FromSavingSelected.SavingsAccount_InterestBalance,2);
                    transferSavings.InterestEnabled = false;
                    transferSavings.RetainInterestEnabled = true;
                    transferSavings.NewInterestBalance= Math.Round(FromSavingSelected.SavingsAccount_InterestBalance-response.FeeAmount);
                    transferSavings.InterestEnabled = false;
                }
                else
                {
                    // Otherwise the new interest balance is the current one less the requested
                    // interest, for example 35.00 − 20.00 = 15.00.
                    transferSavings.InterestEnabled = true;
                    transferSavings.RetainInterestBalance = 0;
                    transferSavings.RetainInterestEnabled = false;
                    transferSavings.NewInterestBalance= Math.Round(FromSavingSelected.SavingsAccount_InterestBalance-_InterestAmount.Value,2);
                }
                // COM before the date shows the commission and re-enables interest, overriding the
                // RIN flags set above. COM on or after the date hides the commission.
                if (FromSavingSelected.SAV_SavingsAccountTypeWithdrawalPolicy_AnticipatedWDChargeMethod == "COM"
                    && DateTime.Now.Date < FromSavingSelected.SavingsAccountTypeWithdrawalPolicy_BeforeDate.Value.Date)
                {
                    transferSavings.CommisionAmountEnabled = true;
                    transferSavings.RetainInterestEnabled = false;
                    transferSavings.InterestEnabled = true;
                }
                else if (FromSavingSelected.SAV_SavingsAccountTypeWithdrawalPolicy_AnticipatedWDChargeMethod == "COM")
                {
                    transferSavings.CommisionAmountEnabled = false;
                }
                // Applied last, so CAP disables interest in the summary, just as the source setter
                // disables the field.
                if (FromSavingSelected.SavingsAccountTypeInterestInfo_AccumulationMode == "CAP")
                {
                    transferSavings.InterestEnabled = false;
                }
                    // Navigation happens only after a successful calculation. On failure the user
                    // stays on this screen with the inputs kept.
                    await NavService.NavigateModalTo<TransferSavingsAccountsConfirmationViewModel, SavingsTransferCalculations>(transferSavings);
            }
        }
        #endregion

        #region OVERRIDES

        #region THREADPOLLING
        /// <summary>
        /// Loads only when the source list is empty, so returning to the screen keeps the current
        /// lists and selections. Types load before accounts because the account lists are built by
        /// joining against SavingTypes.
        /// </summary>
        public override async Task Init()
        {
            if (FromSavingsAccount.Count == 0)
            {
                await LoadSavingsAccountTypes();
                await LoadSavingAccounts();
            }
            await Task.WhenAll();

            // The button is enabled even when loading failed or found no accounts.
            IsButtonEnabled = true;
        }
        #endregion

        #region METHODS

        private async Task LoadSavingsAccountTypes()
        {
            // Each loader sets IsBusy and clears it in finally, so the back-to-back calls in Init
            // do not block each other.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            // On a failed response or an exception the list stays empty, which leaves both account
            // lists empty after the join.
            SavingTypes.Clear();
            SavingsAccountTypeAppResponse response = null;
            try
            {
                AnalyticsService.TrackEvent("Cargando Tipos de Cuentas",
                    new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingsAccountTypes()" } });

                BaseRequest request = new BaseRequest() { };

                response = await _ApiDataService.GetSavingsAccountTypeList(request);

                if (response.SessionTag.IsSuccessFull)
                {
                    // A type is kept if it can either send or receive. LoadSavingAccounts then
                    // narrows the accounts by direction.
                    SavingTypes = new List<SavingAccountTypeItem>(response.ItemList.Where(x => x.SavingsOnlineServiceDefinition_AllowTransferFundsToAnotherAccount == 1 || x.SavingsOnlineServiceDefinition_AllowReceiveFundsFromAnotherAccount == 1));
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingsAccountTypes()" } });
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task LoadSavingAccounts()
        {
            #region doc
            /*
             * SOLO CARGA LAS CUENTAS DE ORIGEN QUE PERMITAN TRANSFERENCIAS 
             * Y LAS DE DESTINO QUE PERMITAN ACEPTAR TRANSFERENCIAS
             */
            #endregion
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            FromSavingsAccount.Clear();
            ToSavingsAccount.Clear();
            SavingsAccountAppResponse response = null;

            try
            {
                // The loading dialog is disposed when the call returns, before any alert below is
                // shown.
                using (Dialogs.Loading("Cargando Cuentas...", null, null, true))
                {
                    AnalyticsService.TrackEvent("Cargando Cuentas de ahorro para traslado",
                        new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingAccounts()" } });

                    BaseRequest request = new BaseRequest() { };

                    response = await _ApiDataService.GetCustomerSavings(request);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingAccounts()" } });
            }
            finally
            {
                IsBusy = false;
            }

            if (response != null && response.SessionTag.IsSuccessFull)
            {
                // Each account is matched to its type, and accounts whose type was filtered out or
                // never loaded are dropped. A source account needs an active type that allows
                // sending.
                FromSavingsAccount = (from a in (from x in SavingTypes
                                                 join y in response.Savings on x.SAV_SavingsAccountType_Id equals y.SAV_SavingsAccountType_Id
                                                 select new { x, y })
                                      where a.x.SavingsOnlineServiceDefinition_AllowTransferFundsToAnotherAccount == 1
                                            && a.x.SavingsAccountType_Active == 1
                                      select a.y).ToList();

                if (FromSavingsAccount.Count == 0)
                {
                    // The alert waits for dismissal, and the destination list is still built
                    // afterwards.
                    await Dialogs.AlertAsync("No hay cuenta de ahorros que permitan traslado de ahorros en este momento...", "Información", "Aceptar");
                }

                // A destination needs an active type that allows receiving. An account whose type
                // allows both directions appears in both lists.
                ToSavingsAccount = (from a in (from x in SavingTypes
                                               join y in response.Savings on x.SAV_SavingsAccountType_Id equals y.SAV_SavingsAccountType_Id
                                               select new { x, y })
                                    where a.x.SavingsOnlineServiceDefinition_AllowReceiveFundsFromAnotherAccount == 1
                                        && a.x.SavingsAccountType_Active == 1
                                    select a.y).ToList();
            }
            else
            {
                // Covers both a failed session tag and a null response after an exception, which
                // is why the null-conditional is used.
                await ShowMessageAsync(response?.SessionTag);
            }
        }
        #endregion

        #endregion
    }
}
