/*
 * Shows terms and conditions passed in through Init(parameter) and records the customer's answer.
 * Confirming requires the toggle to be switched on and a second confirmation, then posts the terms
 * id to the API; on success it unlocks navigation and goes back. Cancelling asks for its own
 * confirmation, then clears the stored API token and customer id, moves to NewsCarouselViewModel
 * and re-initializes the master menu's view model.
 */
using Acr.UserDialogs;
using ebank.Helpers;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class TermAndConditionsViewModel : BaseViewModel<TermAndConditionsAppResponse>
    {
        private readonly IApiDataService _ApiDataService;

        private bool _TermAndConditionsToggled;
        private string _ToggleText;
        private string _TermAndConditions;


        #region PROPERTIES
        /// <summary>
        /// The setter keeps ToggleText in step ("Sí" when on, "No" when off) before notifying for
        /// the toggle itself.
        /// </summary>
        public bool TermAndConditionsToggled { get { return _TermAndConditionsToggled; } set { _TermAndConditionsToggled = value; ToggleText = _TermAndConditionsToggled ? "Sí" : "No"; OnPropertyChanged(nameof(TermAndConditionsToggled)); } }
        public string ToggleText { get { return _ToggleText; } set { _ToggleText = value; OnPropertyChanged(nameof(ToggleText)); } }
        public string TermAndConditions { get { return _TermAndConditions; } set { _TermAndConditions = value; OnPropertyChanged(nameof(TermAndConditions)); } }
        public TermAndConditionsInfo TermAndConditionsData { get; set; }
        #endregion

        public TermAndConditionsViewModel(
            INavService navService,
            IApiDataService apiDataService,
            IAnalyticsService analyticsService,
            Acr.UserDialogs.IUserDialogs dialogs,
            DataBase.IPathService dbPathService,
            AppData data
            ) : base(navService, analyticsService, dialogs, dbPathService, data)
        {

            this._ApiDataService = apiDataService;
            // Written straight to the field because the toggle starts false and its setter has not
            // run yet.
            _ToggleText = "No";

            ConfirmTapCommand = new Xamarin.Forms.Command(async () => await ConfirmTapCommandAsync());
            CancelTapCommand = new Xamarin.Forms.Command(async () => await CancelTapCommandAsync());

        }

        private async Task CancelTapCommandAsync()
        {
            ConfirmConfig aclConfig = new ConfirmConfig
            {
                CancelText = "Cancelar",
                Message = "¿Está seguro que NO desea aceptar los términos y condiciones?",
                OkText = "Aceptar"
            };

            var vlbResult = await Dialogs.ConfirmAsync(aclConfig, null);
            if (vlbResult)
            {
                // Navigation is unlocked, and the stored API token and customer id are cleared,
                // before the page change.
                NavService.CanNavigate = true;
                Settings.ApiAuthToken = string.Empty;
                Settings.ApiCustomerID = 0;
                await NavigateTo<NewsCarouselViewModel>();
                // Assumes MainPage is a MasterDetailPage whose master BindingContext is a
                // MainMasterDetailViewModel. Its Init runs after the settings have been cleared.
                var aroperator = (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).Master.BindingContext as MainMasterDetailViewModel;
                await aroperator.Init();
            }
        }

        private async Task ConfirmTapCommandAsync()
        {
            // Checked before any dialog, so an unchecked toggle only shows this alert.
            if (!TermAndConditionsToggled)
            {
                await Dialogs.AlertAsync("Debe marcar la casilla de términos y condiciones para poder continuar...", "Términos y Condiciones", "Aceptar");
                return;
            }

            ConfirmConfig aclConfig = new ConfirmConfig
            {
                CancelText = "Cancelar",
                Message = "Está seguro que desea aceptar los términos y condiciones?",
                OkText = "Aceptar"
            };

            var vlbResult = await Dialogs.ConfirmAsync(aclConfig, null);
            if (!vlbResult) return;

            // The busy guard comes after both dialogs, so it only wraps the API call.
            if (this.IsBusy) return;
            this.IsBusy = true;
            
            BaseAppResponse response = null;
            try
            {
                using (Dialogs.Loading("Aceptando Términos..."))
                {
                    AnalyticsService.TrackEvent("Aceptando Términos y Condiciones", new Dictionary<string, string>
                    {
                        { "Method", "TermAndConditionsViewModel.ConfirmTapCommandAsync()" }
                    });

                    TermAndConditionsAppRequest request = new TermAndConditionsAppRequest
                    {
                        TermAndConditions_Id = TermAndConditionsData.EBANK_TermAndConditions_Id.Value
                    };

                    response = await this._ApiDataService.ProcessTermAndConditionAccomplish(request);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", "TermAndConditionsViewModel.ConfirmTapCommandAsync()" }
                });
            }
            finally
            {
                this.IsBusy = false;
            }
            // A null response means the call threw or returned nothing; both cases go to
            // ShowMessageAsync.
            if (response != null && response.SessionTag.IsSuccessFull)
            {
                NavService.CanNavigate = true;
                await Dialogs.AlertAsync("Proceso realizado con éxito...", "Términos y Condiciones", "Aceptar");
                // Going back, rather than navigating forward, returns the user to the page that
                // opened this one.
                await NavService.GoBack();
            }
            else
            {
                await this.ShowMessageAsync(response?.SessionTag, false);
            }
        }

        public Command ConfirmTapCommand { get; set; }
        public Command CancelTapCommand { get; set; }

        public override async Task Init()
        {

        }
        /// <summary>
        /// Entry point when navigated with a TermAndConditionsAppResponse. The text feeds the view,
        /// and the info object supplies the id sent on confirm.
        /// </summary>
        public override async Task Init(TermAndConditionsAppResponse parameter)
        {
            this.TermAndConditions = parameter.TermAndConditionsText;
            this.TermAndConditionsData = parameter.TermAndConditions;
        }
    }
}
