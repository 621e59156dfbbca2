/*
 * Drives a modal form for opening a savings account plan. Init first loads the customer's
 * periodicity, then the account types that allow opening, with a placeholder type prepended.
 * Picking a type through SavingType re-labels the amount field. It also replaces the Amount range
 * rule with the type's monthly limits divided by the periodicity's monthly factor, so the user
 * enters a per-period figure. SavingTapCommandAsync validates type, description and amount, shows
 * a confirmation whose wording may come from the type, and sends the amount multiplied back by the
 * factor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Helpers.Validations;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class NewSavingsAccountsViewModel
        : BaseViewModel
    {
        /// <summary>
        /// Source of the periodicity, the account types and the create call.
        /// </summary>
        readonly IApiDataService _ApiDataService;

        ValidatableObject<decimal> _Amount;
        ValidatableObject<string> _Description;
        string _PeriodicityName;
        SavingAccountTypeItem _SavingType;
        ObservableCollection<SavingAccountTypeItem> _SavingTypes;
        /// <summary>
        /// Holds the selected type id so the not-selected rule can reject the placeholder; the
        /// SavingType setter rebuilds it when a real type is picked.
        /// </summary>
        ValidatableObject<int> _SelectedAccountType;

        public NewSavingsAccountsViewModel(INavService navService, IApiDataService apiDataService,
            IAnalyticsService analyticsService, IUserDialogs dialogs,
            IPathService dbPathService, AppData data)
          : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;

            // Runs before AddValidations, so _SelectedAccountType is still null and Periodicity is
            // unset. Both blocks in the setter are skipped and only the field is stored.
            this.SavingType = new SavingAccountTypeItem
            {
                SAV_SavingsAccountType_Id = 0,
                SavingsAccountType_Name = "SELECCIONE TIPO DE CUENTA"
            };
            SaveSavingTapCommand = new Command(async () => await SavingTapCommandAsync());
            CancelSavingTapCommand = new Command(async () => await CancelSavingTapCommandAsync());
            _SavingTypes = new ObservableCollection<SavingAccountTypeItem>();
            ValidateDescriptionCommand = new Command(async () => await ValidateDescriptionCommandAction());
            ValidateAmountCommand = new Command(async () => await ValidateAmountCommandAction());
            ValidateSelectedTypeCommand = new Command(async () => await ValidateSelectedTypeCommandAction());

            // Called last because it reads _SavingType; with the placeholder's id 0 it attaches
            // the default amount range.
            AddValidations();
        }

        #region

        public Command SaveSavingTapCommand { set; get; }

        public Command CancelSavingTapCommand { set; get; }

        public Command ValidateDescriptionCommand { set; get; }

        public Command ValidateAmountCommand { set; get; }

        public Command ValidateSelectedTypeCommand { set; get; }

        public ObservableCollection<SavingAccountTypeItem> SavingTypes
        {
            get => _SavingTypes;
            set
            {
                _SavingTypes = value;
                OnPropertyChanged("SavingTypes");
            }
        }

        public SavingAccountTypeItem SavingType
        {
            get => _SavingType;
            set
            {
                _SavingType = value;
                // Both blocks need a loaded Periodicity, so selections made while it is null leave
                // the label and the amount rule unchanged.
                if (_SavingType != null && _SavingType.SAV_SavingsAccountType_Id != 0 && this.Periodicity != null)
                {
                    // Mode "M" gives an amount label and any other mode a percentage label.
                    // Example: mode "M" with periodicity name "Semanal" gives "Monto Semanal".
                    if (_SavingType.SavingsOnlineServiceDefinition_MonthlyAmountMode == "M")
                        this.PeriodicityName = "Monto " + this.Periodicity.Periodicity_Name;
                    else
                        this.PeriodicityName = "Porcentaje " + this.Periodicity.Periodicity_Name;

                    SelectedAccountType.Value = _SavingType.SAV_SavingsAccountType_Id.Value;
                }

                if (_SavingType != null && _SelectedAccountType != null)
                {
                    if (_SavingType.SAV_SavingsAccountType_Id != 0 && Periodicity != null)
                    {
                        // Replacing the instance raises a SelectedAccountType change notification
                        // so bindings attach to the new object.
                        SelectedAccountType = new ValidatableObject<int>();
                        SelectedAccountType.Value = value.SAV_SavingsAccountType_Id.Value;
                        SelectedAccountType.Validations.Add
                            (new IsNotSelectedRule<int> { ValidationMessage = "Tipo de Cuenta Requerido" });
                        // Clears the previous range first so a type change never leaves two range
                        // rules. Example: monthly minimum 100, maximum 1000 and monthly factor 2
                        // give an allowed range of 50 to 500 per period.
                        _Amount.Validations.Clear();
                        _Amount.Validations.Add(new IsValidRangeRule<decimal>
                        {
                            MaxValue = _SavingType.SavingsOnlineServiceDefinition_MonthlyAmountMaximum / Periodicity.Periodicity_MonthlyFactor,
                            MinValue = _SavingType.SavingsOnlineServiceDefinition_MonthlyAmountMinimum / Periodicity.Periodicity_MonthlyFactor,
                            Type = (NumberType)(_SavingType.SavingsOnlineServiceDefinition_MonthlyAmountMode == "M" ? 1 : 0)
                        });//0: Procentaje 1:Monto
                        // Resets the entry because a value that fit the previous type's range or
                        // mode may not fit this one.
                        Amount.Value = decimal.Zero;
                    }
                    // Also reached for the placeholder, which is then validated right away against
                    // the not-selected rule.
                    SelectedAccountType.Value = _SavingType.SAV_SavingsAccountType_Id.Value;
                    SelectedAccountType.Validate();
                }

                OnPropertyChanged("SavingType");
            }
        }

        public ValidatableObject<string> Description
        {
            get => _Description;
            set
            {
                _Description = value;
                OnPropertyChanged("Description");
            }
        }
        /// <summary>
        /// Set only by LoadPeriodicity when its call succeeds. While null, the SavingType setter
        /// skips the type-specific label and amount rules.
        /// </summary>
        public CustomerPeriodicityAppResponse Periodicity { set; get; }

        /// <summary>
        /// Falls back to "MONTO" when the field is null or empty; the fallback is stored in the
        /// field without a change notification.
        /// </summary>
        public string PeriodicityName
        {
            get
            {
                if (string.IsNullOrEmpty(_PeriodicityName))
                    _PeriodicityName = "MONTO";
                return _PeriodicityName;
            }
            set
            {
                _PeriodicityName = value;
                OnPropertyChanged("PeriodicityName");
            }
        }

        public ValidatableObject<decimal> Amount
        {
            get => _Amount;
            set
            {
                _Amount = value;
                OnPropertyChanged("Amount");
            }
        }

        public ValidatableObject<int> SelectedAccountType
        {
            get => _SelectedAccountType;
            set
            {
                _SelectedAccountType = value;
                OnPropertyChanged("SelectedAccountType");
            }
        }
        #endregion

        #region

        /// <summary>
        /// Closes the modal without validating or sending anything.
        /// </summary>
        async Task CancelSavingTapCommandAsync()
        {
            await this.NavService.GoBackModal();
        }

        async Task ValidateSelectedTypeCommandAction()
        {
            ValidateSelectedAccountType();
        }

        /// <summary>
        /// Validates the account type choice and returns whether it passed; the command wrapper
        /// discards the result.
        /// </summary>
        bool ValidateSelectedAccountType()
        {
            return _SelectedAccountType.Validate();
        }

        async Task ValidateAmountCommandAction()
        {
            ValidateAmount();
        }

        async Task ValidateDescriptionCommandAction()
        {
            ValidateDescription();
        }

        /// <summary>
        /// Builds the three validated fields. Only _Amount's rule depends on the current type, and
        /// the SavingType setter replaces that rule once a real type is chosen with a periodicity
        /// loaded.
        /// </summary>
        void AddValidations()
        {
            _SelectedAccountType = new ValidatableObject<int>();
            _SelectedAccountType.Validations.Add(new IsNotSelectedRule<int> { ValidationMessage = "Tipo de Cuenta Requerido" });

            _Description = new ValidatableObject<string>();
            _Amount = new ValidatableObject<decimal>();

            _Description.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Descripción Requerida" });

            // The first branch needs Periodicity. From the constructor the placeholder's id 0
            // always leads to the else branch, a plain amount range from 0 to 9999999.
            if (_SavingType.SAV_SavingsAccountType_Id != 0)
                _Amount.Validations.Add(new IsValidRangeRule<decimal>
                {
                    MaxValue = _SavingType.SavingsOnlineServiceDefinition_MonthlyAmountMaximum / Periodicity.Periodicity_MonthlyFactor,
                    MinValue = _SavingType.SavingsOnlineServiceDefinition_MonthlyAmountMinimum / Periodicity.Periodicity_MonthlyFactor,
                    Type = (NumberType)(_SavingType.SavingsOnlineServiceDefinition_MonthlyAmountMode == "M" ? 1 : 0)
                });
            else
                _Amount.Validations.Add(new IsValidRangeRule<decimal>
                {
                    MaxValue = 9999999,
                    MinValue = 0,
                    Type = NumberType.Amount
                });

        }

        bool ValidateDescription()
        {
            return _Description.Validate();
        }

        bool ValidateAmount()
        {
            return _Amount.Validate();
        }

        async Task SavingTapCommandAsync()
        {
            // All three run before the check, so every invalid field shows its message at once.
            var isValidSelectedAccountType = ValidateSelectedAccountType();
            var isValidDescription = ValidateDescription();
            var isValidAmount = ValidateAmount();
            if (!isValidSelectedAccountType || !isValidDescription || !isValidAmount)
            {
                return;
            }

            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            string titleText = "Confirmación";
            string messageText = "¿Desea Suscribirse al Nuevo Plan?";


            // A custom confirmation is used only when the type has a non-blank check label and its
            // ConditionalCheck01 flag equals 1. Otherwise the generic title and question stay.
            var isVisible = !string.IsNullOrWhiteSpace(this._SavingType.SavingsOnlineServiceDefinition_ConditionalCheck01CheckLabel);
            if (isVisible && this._SavingType.SavingsOnlineServiceDefinition_ConditionalCheck01 == 1)
            {
                titleText = this._SavingType.SavingsOnlineServiceDefinition_ConditionalCheck01Title;
                messageText = this._SavingType.SavingsOnlineServiceDefinition_ConditionalCheck01CheckLabel;
            }
            var confirm = await Dialogs.ConfirmAsync(new ConfirmConfig
            {
                CancelText = "Cancelar",
                Title = titleText,
                Message = messageText,
                OkText = "Confirmar"
            });
            if (!confirm)
            {
                IsBusy = false;
                return;
            }
            // Remains null if the request throws. The error is only tracked, and the null leads to
            // the failure message below.
            CreateAccountAppResponse response = null;
            try
            {
                using (Dialogs.Loading("Creando Cuenta..."))
                {
                    AnalyticsService.TrackEvent("Creando Cuenta de Ahorros", new Dictionary<string, string>()
                  {
                      {"Method", "NewSavingsAccountsViewModel.SavingTapCommandAsync()"}
                  });
                    // Amount holds a per-period value, so it is scaled back to a monthly figure:
                    // with factor 2, entering 300 sends 600. The type's mode string is sent
                    // alongside the figure.
                    var request = new CreateAccountAppRequest
                    {
                        SAV_SavingsAccountType_Id = this.SavingType.SAV_SavingsAccountType_Id.Value,
                        SavingsAccountCollect_MonthlyAmount = this.Amount.Value * (decimal)Periodicity.Periodicity_MonthlyFactor,
                        SavingsAccountCollect_PercentageorAmount = this.SavingType.SavingsOnlineServiceDefinition_MonthlyAmountMode,
                        SavingsAccount_Name = this.Description.Value
                    }; response = await _ApiDataService.CreateSavingAccountPlan(request);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>()
                {
                    {"Method", "NewSavingsAccountsViewModel.SavingTapCommandAsync()"}
                });
            }
            finally
            {
                IsBusy = false;
            }

            // A null response gives null here, which is not equal to true, so it takes the failure
            // branch.
            if (response?.SessionTag.IsSuccessFull == true)
            {
                await NavService.GoBackModal();
                // The account number alert starts from the continuation once the success message
                // task completes, after the modal has already closed.
                await ShowMessageAsync(response.SessionTag, true).ContinueWith((v) =>
                {
                    Dialogs.AlertAsync(new AlertConfig()
                    {
                        Title = "Nueva Cuenta",
                        Message = "Num. Cuenta [" + response.SavingsAccount_Number + "]"
                    });
                });
            }
            else
            {
                await ShowMessageAsync(response?.SessionTag, false);
            }
        }

        /// <summary>
        /// Order matters: Periodicity has to be set before types load, because type selections rely
        /// on it for labels and amount limits. Each loader frees IsBusy in finally, so the second
        /// call is not blocked by the first.
        /// </summary>
        public async override Task Init()
        {
            await LoadPeriodicity();
            await LoadSavingsAccountTypes();
        }
        #endregion

        #region

        /// <summary>
        /// The user is not told about failures here; only analytics records them, and Periodicity
        /// and the label keep their previous values.
        /// </summary>
        private async Task LoadPeriodicity()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            CustomerPeriodicityAppResponse periodicity = null;
            try
            {
                AnalyticsService.TrackEvent("Cargando Periodicidad", new Dictionary<string, string>()
                  {
                      {"Method", "ViewModel.LoadPeriodicity()"}
                  });
                BaseRequest request = new BaseRequest();
                periodicity = await _ApiDataService.GetCustomerPeriodicity(request);
                // Only a successful tag stores the periodicity and sets an upper-case label, e.g.
                // "MONTO SEMANAL" for the name "Semanal".
                if (periodicity.SessionTag.IsSuccessFull == true)
                {
                    Periodicity = periodicity;
                    this.PeriodicityName = "MONTO " + periodicity.Periodicity_Name.ToUpper();
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>()
                {
                    {"Method", "ViewModel.LoadPeriodicity()"}
                });
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Skips when busy. Otherwise it loads the type list under a loading dialog and, on
        /// success, ends with the placeholder selected.
        /// </summary>
        private async Task LoadSavingsAccountTypes()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            _SavingTypes.Clear();
            SavingsAccountTypeAppResponse savingsAccountTypeAppResponse = null;
            try
            {
                using (Dialogs.Loading("Cargando Datos..."))
                {
                    AnalyticsService.TrackEvent("Cargando Tipos de Cuentas", new Dictionary<string, string>()
                  {
                      {"Method", "ViewModel.LoadSavingsAccountTypes()"}
                  });
                    BaseRequest request = new BaseRequest();
                    savingsAccountTypeAppResponse = await _ApiDataService.GetSavingsAccountTypeList(request);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>()
                {
                    {"Method", "ViewModel.LoadSavingsAccountTypes()"}
                });
            }
            finally
            {
                IsBusy = false;
            }

            if (savingsAccountTypeAppResponse?.SessionTag.IsSuccessFull == true)
            {
                // Keeps only types whose SavingsOnlineServiceDefinition_AllowAccountOpening equals
                // 1.
                SavingTypes =
                    new ObservableCollection<SavingAccountTypeItem>(savingsAccountTypeAppResponse.ItemList.Where(x => x.SavingsOnlineServiceDefinition_AllowAccountOpening == 1));
                SavingTypes.Insert(0, new SavingAccountTypeItem
                {
                    SAV_SavingsAccountType_Id = 0,
                    SavingsAccountType_Name = "SELECCIONE TIPO DE CUENTA"
                });
                // Assigning the placeholder runs the SavingType setter, which now finds
                // _SelectedAccountType set and validates the empty choice.
                SavingType = SavingTypes[0];
                // A count of 1 means only the placeholder is present, so no type passed the
                // filter.
                if (SavingTypes.Count == 1)
                {
                    await this.Dialogs.AlertAsync("No hay Tipos de Cuenta de Ahorros Disponibles", "Información", "Aceptar");
                }
            }
            else
            {
                // On failure the list stays as cleared above, with no placeholder inserted.
                await ShowMessageAsync(savingsAccountTypeAppResponse?.SessionTag, false);
            }
        }
        #endregion
    }
}
