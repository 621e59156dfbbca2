/*
 * Loads the customer's benefit history from the API once, when the page initializes, and exposes
 * it as PersonBenefits for binding. Init calls LoadPersonBenefitHistory, which shows a loading
 * dialog during the request. On success the list is replaced; otherwise the response's session
 * message is shown to the user.
 */
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ebank.ViewModels
{
    using ebank.Models.Request;
    using ebank.Models.Response;
    using System.Collections.ObjectModel;

    public class PersonBenefitHistoryViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;
        private bool _ShowAll;
        private string _ShowMessage;

        #region Constructor

        public PersonBenefitHistoryViewModel(INavService navService,
            IApiDataService apiDataService,
            IAnalyticsService analyticsService,
            IUserDialogs dialogs,
            IPathService dbPathService,
            AppData data)
            : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            // Starts with an empty list so the view can bind before any data arrives.
            _PersonBenefits = new ObservableCollection<PersonBenefit>();
        }

        #endregion Constructor

        #region Properties

        private ObservableCollection<PersonBenefit> _PersonBenefits;

        public ObservableCollection<PersonBenefit> PersonBenefits
        {
            get => _PersonBenefits;
            set
            {
                _PersonBenefits = value;
                OnPropertyChanged("PersonBenefits");
            }
        }

        #endregion Properties region

        #region Public Methods

        public override async Task Init()
        {
            await this.LoadPersonBenefitHistory();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Guarded by IsBusy, so a call made while a load is running is ignored. The list is
        /// cleared before the request, so it stays empty whenever the request fails. IsBusy is
        /// released in finally, before the result is handled.
        /// </summary>
        private async Task LoadPersonBenefitHistory()
        {
            if (IsBusy) { return; }
            IsBusy = true;
            _PersonBenefits.Clear();
            CustomerBenefitHistoryAppResponse vloResponse = null;

            try
            {
                // Disposing the loading handle at the end of the using block dismisses the dialog,
                // even when the call throws.
                using (Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando Historial de Beneficios", new Dictionary<string, string> { { "Method", "ViewModel.LoadPersonBenefitHistory()" } });
                    var vloRequest = new BaseRequest();
                    vloResponse = await _ApiDataService.BenefitHistory(vloRequest);

                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadPersonBenefitHistory()" } });
            }
            finally
            {
                IsBusy = false;
            }
            

            // A thrown exception leaves vloResponse null, which reaches this else branch.
            if (vloResponse != null && vloResponse.SessionTag.IsSuccessFull)
            {
                PersonBenefits = new ObservableCollection<PersonBenefit>(vloResponse.PersonBenefits);
            }
            else
            {
                // Receives null when there was no response at all.
                await ShowMessageAsync(vloResponse?.SessionTag);
            }
        }
        #endregion
    }
}
