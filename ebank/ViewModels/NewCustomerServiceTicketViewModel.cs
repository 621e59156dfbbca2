/*
 * Drives a modal form for opening a customer service ticket. Init loads the service types from the
 * API, prepends a placeholder with id 0 and selects it. Choosing a type through Type fills the
 * terms text and re-arms the type validation. Description, Detail and SelectedType are
 * ValidatableObject fields whose rules come from AddValidations. SaveTapCommandAsync validates all
 * three, requires the terms toggle when the chosen type carries terms text, asks for confirmation
 * and then posts the ticket. IsBusy is shared by LoadTypes and the save path so only one of them
 * runs at a time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Helpers.Validations;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Services;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class NewCustomerServiceTicketViewModel
      : BaseViewModel
    {
        /// <summary>
        /// Used by LoadTypes to fetch the service types and by SaveTapCommandAsync to create the
        /// ticket.
        /// </summary>
        readonly IApiDataService _ApiDataService;

        ValidatableObject<string> _Description;
        ValidatableObject<string> _Detail;
        ValidatableObject<int> _SelectedType;
        CustomerServiceType _Type;
        /// <summary>
        /// True only when the selected type has non-empty ServiceType_Obs text; the Type setter
        /// recomputes it on every selection.
        /// </summary>
        bool _IsTermAndConditionsVisible;
        bool _TextExpanded;
        string _ServiceTypeText;
        ICommand _ExpandContractCommand;

        public bool IsTermAndConditionsVisible
        {
            get => this._IsTermAndConditionsVisible;
            set
            {
                this._IsTermAndConditionsVisible = value;
                this.OnPropertyChanged("IsTermAndConditionsVisible");
            }
        }

        public bool TextExpanded
        {
            get => this._TextExpanded;
            set
            {
                this._TextExpanded = value;
                this.OnPropertyChanged("TextExpanded");
            }
        }

        public string ServiceTypeText
        {
            get => this._ServiceTypeText;
            set
            {
                this._ServiceTypeText = value;
                this.OnPropertyChanged("ServiceTypeText");
            }
        }

        /// <summary>
        /// Created on first read and cached, so every binding gets the same instance. It flips
        /// TextExpanded, which the Type setter resets to false on each new selection.
        /// </summary>
        public ICommand ExpandContractCommand
        {
            get
            {
                if (_ExpandContractCommand == null)
                {
                    this._ExpandContractCommand = new Command(() =>
                    {
                        this.TextExpanded = !this.TextExpanded;
                    });
                }
                return _ExpandContractCommand;
            }
        }

        public NewCustomerServiceTicketViewModel(INavService navService, IApiDataService apiDataService,
                                                IAnalyticsService analyticsService, IUserDialogs dialogs,
                                                IPathService dbPathService, AppData data)
          : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            // Must run before Type is assigned below, because the Type setter only validates when
            // _SelectedType is non-null.
            AddValidations();
            // Placeholder with id 0 so the picker shows a prompt until types load. With id 0 the
            // setter leaves ServiceTypeText empty and hides the terms section, then validates the
            // empty choice.
            Type = new CustomerServiceType
            {
                CSRV_ServiceType_Id = 0,
                ServiceType_Name = "SELECCIONE TIPO DE SOLICITUD"
            };
            IsTermAndConditionsVisible = false;

            SaveTapCommand = new Command(async () => await SaveTapCommandAsync());
            CancelTapCommand = new Command(async () => await CancelTapCommandAsync());
            _Types = new System.Collections.ObjectModel.ObservableCollection<CustomerServiceType>();
            ValidateDescriptionCommand = new Command(async () => await ValidateDescriptionCommandAction());
            CommentTicketCommand = new Command<CustomerServiceTicketItem>(async (obj) => await CommentTicketCommandActionAsync(obj));
            CloseTicketCommand = new Command<CustomerServiceTicketItem>(async (obj) => await CloseTicketCommandActionAsync(obj));

            ValidateSelectedTypeCommand = new Command(async () => await ValidateSelectedTypeCommandAction());
            ValidateDetailCommand = new Command(async () => await ValidateDetailCommandAction());

            // Sets the backing field directly, so no change notification is raised; the label
            // starts at "No", matching the untoggled default.
            _ToggleText = "No";
        }

        #region

        public Command SaveTapCommand { set; get; }

        public Command CancelTapCommand { set; get; }

        public Command CommentTicketCommand { set; get; }

        public Command CloseTicketCommand { set; get; }

        public Command ValidateDescriptionCommand { set; get; }

        public Command ValidateDetailCommand { set; get; }

        public Command ValidateSelectedTypeCommand { set; get; }

        System.Collections.ObjectModel.ObservableCollection<CustomerServiceType> _Types;
        public System.Collections.ObjectModel.ObservableCollection<CustomerServiceType> Types
        {
            get => _Types;
            set
            {
                _Types = value;
                OnPropertyChanged("Types");
            }
        }

        /// <summary>
        /// Each assignment rebuilds the dependent state. The terms text and its expander are
        /// cleared first, then refilled from ServiceType_Obs only for a real type (id not 0).
        /// </summary>
        public CustomerServiceType Type
        {
            get => _Type;
            set
            {
                _Type = value;
                this.ServiceTypeText = string.Empty;
                this.TextExpanded = false;
                if (_Type != null && _Type.CSRV_ServiceType_Id != 0)
                {
                    // Copies the chosen id into the validated field so the not-selected rule sees
                    // the choice.
                    SelectedType.Value = _Type.CSRV_ServiceType_Id.Value;
                    this.ServiceTypeText = _Type.ServiceType_Obs;
                }
                // Terms are shown exactly when the text above was filled, so the placeholder, or a
                // type with empty ServiceType_Obs, hides them.
                this.IsTermAndConditionsVisible = !string.IsNullOrEmpty(this.ServiceTypeText);


                if (_Type != null && _SelectedType != null)
                {
                    if (_Type.CSRV_ServiceType_Id != 0)
                    {
                        // Replacing the instance raises a SelectedType change notification so
                        // bindings attach to the new object. The rule added here carries a
                        // different message from the one set in AddValidations.
                        SelectedType = new ValidatableObject<int>();
                        SelectedType.Value = value.CSRV_ServiceType_Id.Value;
                        SelectedType.Validations.Add
                            (new IsNotSelectedRule<int> { ValidationMessage = "Tipo de Solicitud Requerida" });
                    }
                    SelectedType.Value = _Type.CSRV_ServiceType_Id.Value;
                    // Also runs for the placeholder, so selecting id 0 (including the reset after
                    // loading) is checked against the not-selected rule right away.
                    SelectedType.Validate();
                }

                OnPropertyChanged("Type");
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

        public ValidatableObject<string> Detail
        {
            get => _Detail;
            set
            {
                _Detail = value;
                OnPropertyChanged("Detail");
            }
        }

        public ValidatableObject<int> SelectedType
        {
            get => _SelectedType;
            set
            {
                _SelectedType = value;
                OnPropertyChanged("SelectedType");
            }
        }
        #endregion

        #region

        private async Task CommentTicketCommandActionAsync(CustomerServiceTicketItem obj)
        {

        }

        private async Task CloseTicketCommandActionAsync(CustomerServiceTicketItem obj)
        {

        }

        /// <summary>
        /// Exposes the Detail check to a command; the boolean is dropped because the view only
        /// needs the field's validation state.
        /// </summary>
        async Task ValidateDetailCommandAction()
        {
            ValidateDetail();
        }
        /// <summary>
        /// Closes the modal without validating or sending anything.
        /// </summary>
        async Task CancelTapCommandAsync()
        {
            await this.NavService.GoBackModal();
        }

        async Task ValidateSelectedTypeCommandAction()
        {
            ValidateSelectedAccountType();
        }

        /// <summary>
        /// Validates _SelectedType, the service type choice, and returns whether it passed.
        /// </summary>
        bool ValidateSelectedAccountType()
        {
            return _SelectedType.Validate();
        }

        /// <summary>
        /// Matters only for types that carry terms text: SaveTapCommandAsync refuses to continue
        /// while this is false and ServiceTypeText is non-empty.
        /// </summary>
        bool _TermAndConditionsToggled;
        public bool TermAndConditionsToggled
        {
            get => this._TermAndConditionsToggled;
            set
            {
                this._TermAndConditionsToggled = value;
                this.ToggleText = _TermAndConditionsToggled ? "Sí" : "No";
                this.OnPropertyChanged("TermAndConditionsToggled");
            }
        }

        string _ToggleText;
        public string ToggleText
        {
            get => this._ToggleText;
            set
            {
                this._ToggleText = value;
                this.OnPropertyChanged("ToggleText");
            }
        }

        async Task ValidateDescriptionCommandAction()
        {
            ValidateDescription();
        }

        /// <summary>
        /// Builds the three validated fields with one rule each; the Type setter later replaces
        /// _SelectedType whenever a real type is chosen.
        /// </summary>
        void AddValidations()
        {
            _SelectedType = new ValidatableObject<int>();
            _SelectedType.Validations.Add(new IsNotSelectedRule<int> { ValidationMessage = "Tipo de Cuenta Requerido" });

            _Description = new ValidatableObject<string>();
            _Description.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Descripción Requerida" });

            _Detail = new ValidatableObject<string>();
            _Detail.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Detalle Requerido" });
        }

        bool ValidateDescription()
        {
            return _Description.Validate();
        }

        bool ValidateDetail()
        {
            return _Detail.Validate();
        }

        async Task SaveTapCommandAsync()
        {
            // All three are evaluated before the check instead of short-circuiting, so every
            // invalid field gets its message from one tap.
            var isValidSelectedAccountType = ValidateSelectedAccountType();
            var isValidDescription = ValidateDescription();
            var isValidDetail = ValidateDetail();
            if (!isValidSelectedAccountType || !isValidDescription || !isValidDetail)
            {
                return;
            }

            // Checked after validation, so a tap during a running request still refreshes
            // validation messages but sends nothing.
            if (IsBusy)
            {
                return;
            }
            // Only types with terms text require the switch; for the others ServiceTypeText is
            // empty and this step is skipped.
            if (!string.IsNullOrEmpty(this._ServiceTypeText) && !TermAndConditionsToggled)
            {
                await Dialogs.AlertAsync("Debe marcar la casilla de términos y condiciones para poder continuar...", "Términos y Condiciones", "Aceptar");
                return;
            }
            // Set before the confirmation dialog so repeated taps are ignored while it is open;
            // cancelling clears it again.
            IsBusy = true;
            var confirm = await Dialogs.ConfirmAsync(new ConfirmConfig
            {
                CancelText = "Cancelar",
                Message = "Desea Crear un nuevo Ticket?",
                OkText = "Confirmar"
            });
            if (!confirm)
            {
                IsBusy = false;
                return;
            }
            // Stays null if the call throws. The exception is only tracked, and the null falls
            // through to the failure message below.
            Models.Response.BaseAppResponse response = null;
            try
            {
                // Disposing the loading handle hides the indicator whether the call returns or
                // throws.
                using (Dialogs.Loading("Creando Ticket..."))
                {
                    AnalyticsService.TrackEvent("Creando Tiquete de Servicio", new Dictionary<string, string>()
                  {
                      {"Method", "NewCustomerServiceTicketViewModel.SaveTapCommandAsync()"}
                  });
                    var request = new CreateServiceTicketAppRequest
                    {
                        CSRV_ServiceType_Id = this.Type.CSRV_ServiceType_Id,
                        ServiceTicket_Description = this.Description.Value,
                        ServiceTicket_Detail=this._Detail.Value
                    };
                    response = await _ApiDataService.CreateCustomerServiceTicket(request);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>()
                {
                    {"Method", "NewCustomerServiceTicketViewModel.SaveTapCommandAsync()"}
                });
            }
            finally
            {
                IsBusy = false;
            }

            // A null response yields null here, which is not equal to true and leads to the
            // failure branch.
            if (response?.SessionTag.IsSuccessFull == true)
            {
                // The modal is closed before the success message is shown.
                await NavService.GoBackModal();
                await ShowMessageAsync(response.SessionTag, true);
            }
            else
            {
                await ShowMessageAsync(response?.SessionTag, false);
            }
        }

        /// <summary>
        /// Called after construction to fill the type list.
        /// </summary>
        public async override Task Init()
        {
            await LoadTypes();
        }
        #endregion

        #region

        /// <summary>
        /// Returns at once if another operation holds IsBusy. Otherwise it requests the types and,
        /// whatever the outcome, ends with a placeholder at index 0 selected.
        /// </summary>
        private async Task LoadTypes()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // Empties the bound list while the request runs; both outcomes below then replace the
            // collection with a new one.
            _Types.Clear();
            Models.Response.CustomerServiceTicketAppResponse response = null;
            try
            {
                AnalyticsService.TrackEvent("Cargando Tipos", new Dictionary<string, string>()
                  {
                      {"Method", "ViewModel.LoadTypes()"}
                  });
                BaseRequest request = new BaseRequest();
                response = await _ApiDataService.GetCustomerServiceTypes(request);
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>()
                {
                    {"Method", "ViewModel.LoadTypes()"}
                });
            }
            finally
            {
                IsBusy = false;
            }

            if (response?.SessionTag.IsSuccessFull == true)
            {
                // The server list is kept in the order returned, with the placeholder prepended.
                // Selecting Types[0] resets the type-dependent state through the Type setter.
                Types = new System.Collections.ObjectModel.ObservableCollection<CustomerServiceType>(response.ServiceTypes);
                Types.Insert(0, new CustomerServiceType
                {
                    CSRV_ServiceType_Id = 0,
                    ServiceType_Name = "SELECCIONE TIPO DE SOLICITUD"
                });
                Type = Types[0];
            }
            else
            {
                // On failure the list holds only the placeholder, so the picker keeps its prompt
                // before the error is shown.
                Types = new System.Collections.ObjectModel.ObservableCollection<CustomerServiceType>();
                Types.Insert(0, new CustomerServiceType
                {
                    CSRV_ServiceType_Id = 0,
                    ServiceType_Name = "SELECCIONE TIPO DE SOLICITUD"
                });
                Type = Types[0];
                await ShowMessageAsync(response?.SessionTag, false);
            }
        }
        #endregion
    }
}
