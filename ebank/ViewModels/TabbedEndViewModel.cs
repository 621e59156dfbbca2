/*
 * Final tab of the customer-data update form. It holds the campaign id, mode and section flags
 * that TabbedFormInformationViewModel pushes into it, and through RequiredCommand checks those
 * flags before submitting the campaign to the API. Submission stops with an alert for each visible
 * section not marked complete. Only when nothing is missing does it send the request; on success
 * it unlocks navigation, opens the master-detail menu and moves to HomeViewModel. IsBusy keeps a
 * second tap from starting a parallel submission.
 */
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using ebank.Helpers;
using System.Windows.Input;
using ebank.Models.Base;

namespace ebank.ViewModels
{
    public class TabbedEndViewModel : BaseViewModel
    {
        /// <summary>
        /// OptionalAvailable and RequiredAvailable are set from the campaign mode ("OPT" or "REQ")
        /// by TabbedFormInformationViewModel; this class only gives them starting values.
        /// </summary>
        private bool _OptionalAvailable;
        private bool _RequiredAvailable;
        private int _CampaingId;

        /// <summary>
        /// In "REQ" mode TabbedFormInformationViewModel writes these completion and visibility
        /// flags, and InsertCustomerDataAsync reads them for its validation.
        /// </summary>
        private bool _PersonalInfoCompleted;
        private bool _AddressInfoCompleted;
        private bool _ShowAddressSection;
        private bool _ShowPersonalSection;


        private readonly IApiDataService _ApiDataService;
        public bool OptionalAvailable { get { return _OptionalAvailable; } set { _OptionalAvailable = value; OnPropertyChanged("OptionalAvailable"); } }
        public bool RequiredAvailable { get { return _RequiredAvailable; } set { _RequiredAvailable = value; OnPropertyChanged("RequiredAvailable"); } }

        public int CampaingId { get { return _CampaingId; } set { _CampaingId = value; OnPropertyChanged("CampaingId"); } }
        public bool PersonalInfoCompleted { get { return _PersonalInfoCompleted; } set { _PersonalInfoCompleted = value; OnPropertyChanged("PersonalInfoCompleted"); } }
        public bool AddressInfoCompleted { get { return _AddressInfoCompleted; } set { _AddressInfoCompleted = value; OnPropertyChanged("AddressInfoCompleted"); } }
        public bool ShowAddressSection { get { return _ShowAddressSection; } set { _ShowAddressSection = value; OnPropertyChanged("ShowAddressSection"); } }
        public bool ShowPersonalSection { get { return _ShowPersonalSection; } set { _ShowPersonalSection = value; OnPropertyChanged("ShowPersonalSection"); } }
     
        public ICommand RequiredCommand { get; }
        public TabbedEndViewModel(
            INavService navService, 
            IApiDataService apiDataService, 
            IAnalyticsService analyticsService,
            Acr.UserDialogs.IUserDialogs dialogs,
            DataBase.IPathService dbPathService,
            AppData data
            ) : base(navService, analyticsService, dialogs, dbPathService, data)
        {

            this._ApiDataService = apiDataService;

            _OptionalAvailable = false;
            _RequiredAvailable = true;

            RequiredCommand = new Command(async () => await InsertCustomerDataAsync());

            _CampaingId = 0;

            _PersonalInfoCompleted = false;
            _AddressInfoCompleted = false;

            _ShowAddressSection = false;
            _ShowPersonalSection = false;
        }


        /// <summary>
        /// Left empty because state arrives through properties the parent form sets, some before
        /// and some after this call.
        /// </summary>
        public override async Task Init()
        {
            
        }
   
        private async Task InsertCustomerDataAsync()
        {
            if (IsBusy) return;
            IsBusy = true;

            CustomerUpdateCampaignAppResponse ResponseRequest = null;
            try
            {
                var NotCompleted = false;
                var Message = "";

                // A section blocks submission only when it is both shown and incomplete, so hidden
                // sections never block. For example, ShowAddressSection true, AddressInfoCompleted
                // false and ShowPersonalSection false give one address alert and no request.
                if (!AddressInfoCompleted && _ShowAddressSection)
                {
                    Message = "Debe completar la información de direcciones.";
                    Dialogs.Alert(Message, null, null);
                    NotCompleted = true;
                }
                // Both checks run, so with two incomplete visible sections the user sees two
                // alerts before the method returns.
                if (!PersonalInfoCompleted && _ShowPersonalSection)
                {
                    Message = "Debe registrar la fotografía en información personal.";
                    Dialogs.Alert(Message, null, null);
                    NotCompleted = true;
                }

                if (!NotCompleted)
                {
                    using (Dialogs.Loading("Cargando..."))
                    {
                        AnalyticsService.TrackEvent("Cargando", new Dictionary<string, string>
                        {
                            { "Method", "TabbedEndViewModel.InsertCustomerDataAsync()" }
                        });
                        var aarvi_Rqst = new CustomerUpdateCampaignAppRequest();
                        // The customer id is read from the SessionTag carried by the new request
                        // object itself, not from any property of this view model.
                        aarvi_Rqst.Cust_Customer_Id = aarvi_Rqst.SessionTag.CustomerID;
                        aarvi_Rqst.EBANK_CustomerUpdateCampaignDefinition_Id = CampaingId;
                        ResponseRequest = await this._ApiDataService.InsertDataForCustomerUpdateCampaignDetail(aarvi_Rqst);
                    }
                    // The result is examined after the loading dialog is disposed, so the dialog
                    // closes before navigation or an error message.
                    if (ResponseRequest.SessionTag.IsSuccessFull)
                    {
                        // TabbedFormInformationViewModel.Init locked navigation; it is released
                        // here before the menu is opened and HomeViewModel is shown.
                        NavService.CanNavigate = true;
                        // Assumes the app's main page is a MasterDetailPage. Showing the master
                        // pane and enabling its swipe gesture gives the user the menu again.
                        var MasterDetail = (Application.Current.MainPage as MasterDetailPage);
                        MasterDetail.IsPresented = true;
                        MasterDetail.IsGestureEnabled = true;

                        await NavigateTo<HomeViewModel>();
                    }
                    else
                    {
                        await this.ShowMessageAsync(ResponseRequest?.SessionTag, false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the user gets no message on this path; the finally
                // block still resets IsBusy.
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", "AgendaViewModel.LoadAgendaAsync()" }
                });
            }
            finally
            {
                IsBusy = false;
            }
        }


    }
}
