/*
 * Lets the user change the per-period contribution amount and the name of an existing savings
 * account. Init loads three things in order: the customer's periodicity, the account types that
 * allow a monthly amount change, and the customer's accounts. Only accounts whose type passes
 * those filters are kept. The order matters, because the account filter joins against SavingTypes
 * and the amount limits divide by the periodicity factor. An account is picked on a modal page
 * that reports back over MessagingCenter, and that choice sets SavingType and rebuilds the amount
 * rule. Saving validates the fields, asks for confirmation, and scales the amount back up to a
 * monthly figure before sending the update.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Linq;
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Helpers.Validations;
using ebank.Models.Response;
using ebank.Services;
using ebank.Models.Request;
using ebank.Helpers;

namespace ebank.ViewModels
{
    public class ChangeSavingsAccountsViewModel : BaseViewModel
    {
        /// <summary>
        /// Used for the periodicity, account type, account list and update calls.
        /// </summary>
        readonly IApiDataService _ApiDataService;

        #region Bindings

        public Command SaveSavingTapCommand { get; set; }

        public Command CancelSavingTapCommand { get; set; }

        public Command SavingSelectionCommand { get; set; }

        public Command ValidateDescriptionCommand { get; set; }

        public Command ValidateAmountCommand { get; set; }

        public Command ValidateSelectedAccountCommand { get; set; }

        /// <summary>
        /// Holds only the accounts whose type passed the join in LoadSavingAccounts. Init also uses
        /// it as a "loaded" marker, because loading is skipped while it is non-empty.
        /// </summary>
        public List<SavingsAccountItem> SavingsAccount { get; set; }
        /// <summary>
        /// Replaced in LoadSavingsAccountTypes with only the types whose AllowMonthlyAmountChange
        /// is 1.
        /// </summary>
        public List<SavingAccountTypeItem> SavingTypes { get; set; }

        private SavingsAccountItem _SavingSelected;

        public SavingsAccountItem SavingSelected
        {
            get
            {
                return _SavingSelected;
            }
            set
            {
                _SavingSelected = value;
                // Old rules are cleared on every assignment, so Amount never holds more than one
                // range rule.
                _Amount.Validations.Clear();

                // Both the placeholder from the constructor and null skip the lookup. In that case
                // SavingType keeps its earlier value.
                if (_SavingSelected != null && _SavingSelected.SAV_SavingsAccount_Id != 0)
                {
                    // Single throws unless exactly one loaded type matches the account's type id.
                    SavingType = SavingTypes.Where(x => x.SAV_SavingsAccountType_Id == _SavingSelected.SAV_SavingsAccountType_Id).Single();
                    SelectedAccountID.Value = _SavingSelected.SAV_SavingsAccount_Id;
                }
                // The monthly limits are divided by the monthly factor to give per-period limits.
                // With a monthly maximum of 1000 and a factor of 2, the maximum is 500. The mode
                // "M" selects NumberType.Money, and any other mode selects Normal.
                _Amount.Validations.Add(new IsValidRangeRule<decimal>
                {
                    MaxValue = SavingType.SavingsOnlineServiceDefinition_MonthlyAmountMaximum / Periodicity.Periodicity_MonthlyFactor,
                    MinValue = SavingType.SavingsOnlineServiceDefinition_MonthlyAmountMinimum / Periodicity.Periodicity_MonthlyFactor,
                    Type = SavingType.SavingsOnlineServiceDefinition_MonthlyAmountMode == "M" ? NumberType.Money : NumberType.Normal
                });
                OnPropertyChanged(nameof(SavingSelected));
            }
        }

        private ValidatableObject<string> _Description;

        public ValidatableObject<string> Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
                OnPropertyChanged(nameof(Description));
            }
        }
        /// <summary>
        /// Set only by a successful LoadPeriodicity. Init stops while this is still null.
        /// </summary>
        public CustomerPeriodicityAppResponse Periodicity { get; set; }

        private string _PeriodicityName;
        /// <summary>
        /// Falls back to "MONTO" until LoadPeriodicity sets the periodicity-specific label.
        /// </summary>
        public string PeriodicityName
        {
            get
            {
                if (string.IsNullOrEmpty(_PeriodicityName))
                {
                    _PeriodicityName = "MONTO";
                }
                return _PeriodicityName;
            }
            set
            {
                _PeriodicityName = value;
                OnPropertyChanged(nameof(PeriodicityName));
            }
        }

        private ValidatableObject<decimal> _Amount;

        public ValidatableObject<decimal> Amount
        {
            get
            {
                return _Amount;
            }
            set
            {
                _Amount = value;
                OnPropertyChanged(nameof(Amount));
            }
        }

        /// <summary>
        /// Chosen through SavingSelected and read when the amount rule is built and when the
        /// request is sent.
        /// </summary>
        public SavingAccountTypeItem SavingType { get; set; }

        private ValidatableObject<int?> _SelectedAccountID;

        public ValidatableObject<int?> SelectedAccountID
        {
            get
            {
                return _SelectedAccountID;
            }
            set
            {
                _SelectedAccountID = value;
                OnPropertyChanged(nameof(SelectedAccountID));
            }
        }

        #region Constructor

        public ChangeSavingsAccountsViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService: navService, analyticsService: analyticsService, dialogs: dialogs, dbPathService: dbPathService, data: data)
        {
            _ApiDataService = apiDataService;

            // The placeholder is assigned to the field, so the setter does not run. No amount rule
            // exists until a real account is chosen.
            _SavingSelected = new SavingsAccountItem
            {
                SAV_SavingsAccountType_Id = 0,
                SavingsAccount_Number = "SELECCIONE CUENTA"
            };

            SaveSavingTapCommand = new Command(async () => await SavingTapCommandAsync());

            CancelSavingTapCommand = new Command(async () => await CancelSavingTapCommandAsync());

            SavingTypes = new List<SavingAccountTypeItem>();

            SavingsAccount = new List<SavingsAccountItem>();

            ValidateDescriptionCommand = new Command(async () => await ValidateDescriptionCommandAction());

            ValidateAmountCommand = new Command(async () => await ValidateAmountCommandAction());

            ValidateSelectedAccountCommand = new Command(async () => await ValidateSelectedAccountCommandAction());

            SavingSelectionCommand = new Command(async () => await SavingSelectionCommandAction());

            AddValidations();
        }

        /// <summary>
        /// The subscription is made before the modal opens, so a selection sent back from it is
        /// caught. The handler unsubscribes after the first message.
        /// </summary>
        private async Task SavingSelectionCommandAction()
        {

            

            // Only messages sent with this sender type and the key "SavingSelection" reach the
            // handler.
            MessagingCenter.Subscribe<ChangeSavingsAccountsViewModel, SavingsAccountItem>(this,
                "SavingSelection",
                (sender, obj) =>
                {
                    SavingSelected = obj;
                    MessagingCenter.Unsubscribe<ChangeSavingsAccountsViewModel, SavingsAccountItem>(this, "SavingSelection");
                });

            var selection = new SavingSelectionTypeBase
            {
                Items = new List<SavingsAccountItem>(SavingsAccount),
                ProcessType = SavingModalSelectionType.Change
            };

            await NavService.NavigateModalTo<SavingAccountSelectionViewModel, SavingSelectionTypeBase>(selection);
        }

        private async Task CancelSavingTapCommandAsync()
        {
            await NavService.GoBackModal();
        }



        #endregion

        #region Methods



        /// <summary>
        /// Runs the validation only to update the ValidatableObject's state. The bool result is
        /// ignored. This applies to all three Validate…CommandAction methods.
        /// </summary>
        private async Task ValidateSelectedAccountCommandAction()
        {
            ValidateSelectedAccount();
        }

        private bool ValidateSelectedAccount()
        {
            return _SelectedAccountID.Validate();
        }

        private async Task ValidateAmountCommandAction()
        {
            ValidateAmount();
        }



        private async Task ValidateDescriptionCommandAction()
        {
            ValidateDescription();
        }

        /// <summary>
        /// Only the account and the description get rules here. The range rule for Amount comes
        /// from the SavingSelected setter.
        /// </summary>
        private void AddValidations()
        {

            _SelectedAccountID = new ValidatableObject<int?>();
            _SelectedAccountID.Validations.Add(new IsNotNullOrEmptyRule<int?> { ValidationMessage = "Cuenta Requerida" });

            _Description = new ValidatableObject<string>();
            _Amount = new ValidatableObject<decimal>();
            _Description.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Descripción Requerida" });
        }

        private bool ValidateDescription()
        {
            return _Description.Validate();
        }

        private bool ValidateAmount()
        {
            return _Amount.Validate();
        }

        private async Task SavingTapCommandAsync()
        {
            // Validation stops at the first failing field, so later fields are not checked on that
            // tap.
            if (!ValidateSelectedAccount() || !ValidateDescription() || !ValidateAmount())
            {
                return;
            }

            if (IsBusy)
            {
                return;
            }

            // Set before the confirmation dialog, so taps while it is open are ignored. The cancel
            // path resets it.
            IsBusy = true;

            var title = "Confirmación";
            var message = "¿Está seguro que desea asignar esta nueva cuota al plan?";

            // When conditional check 01 is on and has a non-blank label, that type's own title and
            // label replace the default confirmation text.
            if (!string.IsNullOrWhiteSpace(SavingType.SavingsOnlineServiceDefinition_ConditionalCheck01CheckLabel) && SavingType.SavingsOnlineServiceDefinition_ConditionalCheck01 == 1)
            {
                title = SavingType.SavingsOnlineServiceDefinition_ConditionalCheck01Title;
                message = SavingType.SavingsOnlineServiceDefinition_ConditionalCheck01CheckLabel;
            }

            if (!await Dialogs.ConfirmAsync(new ConfirmConfig
            {
                CancelText = "Cancelar",
                Title = title,
                Message = message,
                OkText = "Confirmar"
            }))
            {
                IsBusy = false;
                return;
            }

            BaseAppResponse response = null;

            try
            {
                using (Dialogs.Loading("Actualizando Cuenta..."))
                {
                    AnalyticsService.TrackEvent("Actualizando Cuenta de Ahorros", new Dictionary<string, string> { { "Method", "ChangeSavingsAccountsViewModel.UpdateSavingTapCommandAsync()" } });
                    var request = new UpdateAccountAppRequest
                    {
                        SAV_SavingsAccountType_Id = SavingType.SAV_SavingsAccountType_Id.Value,
                        SavingsAccountCollect_MonthlyAmount = Amount.Value * (decimal)Periodicity.Periodicity_MonthlyFactor,
                        SavingsAccountCollect_PercentageorAmount = SavingType.SavingsOnlineServiceDefinition_MonthlyAmountMode,
                        SavingsAccount_Name = Description.Value,
                        SAV_SavingsAccount_Id = SavingSelected.SAV_SavingsAccount_Id
                    };

                    response = await _ApiDataService.UpdateSavingsAccount(request);

                }
            }
            catch (System.Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ChangeSavingsAccountsViewModel.UpdateSavingTapCommandAsync()" } });
            }
            finally
            {
                IsBusy = false;
            }

            if (response != null && response.SessionTag.IsSuccessFull)
            {
                // The modal closes first, and the success message is shown afterwards.
                await NavService.GoBackModal(); await ShowMessageAsync(response.SessionTag, true);
            }
            else
            {
                await ShowMessageAsync(response?.SessionTag);
            }
        }
        #endregion

        /// <summary>
        /// Inicializador que contiene los llamados a los endpoints.
        /// </summary>
        /// <returns></returns>
        public override async Task Init()
        {

            // Loads only while the account list is empty. A load that finds no accounts is
            // therefore retried on the next Init.
            if (SavingsAccount.Count == 0)
            {
                // Cargar Periodicidad
                await LoadPeriodicity();
                // The later steps need both the periodicity factor and a successful load, so Init
                // stops here without it.
                if (Periodicity == null)
                {
                    return;
                }
                // Cargar los tipos de cuenta de ahorro
                await LoadSavingsAccountTypes();
                await LoadSavingAccounts();
            }
        }

        private async Task LoadPeriodicity()
        {
            // If another load is running, this returns without setting Periodicity, and Init then
            // stops.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            CustomerPeriodicityAppResponse response = null;

            try
            {
                AnalyticsService.TrackEvent("Cargando Periodicidad", new Dictionary<string, string> { { "Method", "ViewModel.LoadPeriodicity()" } });

                var request = new BaseRequest();

                response = await _ApiDataService.GetCustomerPeriodicity(request);

                if (response.SessionTag.IsSuccessFull)
                {
                    Periodicity = response;
                    // A periodicity name of "abc" gives the label "MONTO abc" in uppercase, "MONTO
                    // ABC".
                    PeriodicityName = "MONTO " + response.Periodicity_Name.ToUpper();
                }
            }
            catch (System.Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadPeriodicity()" } });
            }
            finally
            {
                IsBusy = false;
            }

            // Checks Periodicity rather than response, so a failed or thrown call shows the server
            // message, or null if there is no response.
            if (Periodicity == null)
            {
                await ShowMessageAsync(response?.SessionTag);
            }
        }

        private async Task LoadSavingsAccountTypes()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            // The list is cleared before the call, so a failed load leaves SavingTypes empty.
            SavingTypes.Clear();

            SavingsAccountTypeAppResponse response = null;

            try
            {
                using (Dialogs.Loading("Cargando Datos..."))
                {
                    AnalyticsService.TrackEvent("Cargando Tipos de Cuentas", new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingsAccountTypes()" } });

                    var request = new BaseRequest();

                    response = await _ApiDataService.GetSavingsAccountTypeList(request);

                }
            }
            catch (System.Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingsAccountTypes()" } });
            }
            finally
            {
                IsBusy = false;
            }

            if (response != null && response.SessionTag.IsSuccessFull)
            {
                // Only types that allow a monthly amount change are kept. Account selection and
                // the join both rely on this filter.
                SavingTypes = new List<SavingAccountTypeItem>(response.ItemList.Where(x => x.SavingsOnlineServiceDefinition_AllowMonthlyAmountChange == 1));
            }
            else
            {
                await ShowMessageAsync(response?.SessionTag);
            }
        }

        /// <summary>
        /// Carga las cuentas del socio
        /// </summary>
        /// <returns></returns>
        private async Task LoadSavingAccounts()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            // Cleared first, so a failed load leaves no accounts and the next Init tries again.
            SavingsAccount.Clear();

            SavingsAccountAppResponse response = null;

            try
            {
                AnalyticsService.TrackEvent("Cargando Cuentas de ahorro", new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingAccounts()" } });

                var request = new BaseRequest();

                response = await _ApiDataService.GetCustomerSavings(request);

                if (response.SessionTag.IsSuccessFull)
                {
                    SavingsAccount = response.Savings;

                    // An account is kept only if its type id matches a loaded type that allows the
                    // change and has Active equal to 1. An account with no matching type is
                    // dropped.
                    SavingsAccount = (from a in SavingTypes
                                      join b in SavingsAccount on a.SAV_SavingsAccountType_Id equals b.SAV_SavingsAccountType_Id
                                      where a.SavingsOnlineServiceDefinition_AllowMonthlyAmountChange == 1
                                      && a.SavingsAccountType_Active == 1
                                      select b).ToList();
                }
                else
                {
                    // Unlike the other loaders, the server message here is shown inside the try
                    // block. An exception is only logged and shows the user nothing.
                    await ShowMessageAsync(response?.SessionTag);
                }
            }
            catch (System.Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingAccounts()" } });
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

    }
}
