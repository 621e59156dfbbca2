/*
 * Drives a tabbed customer-data update campaign. It resolves the address, profile, children and
 * end-tab view models from App.Container, loads the customer's pending campaign definition from
 * the API, and spreads that definition over itself and the child view models. Init locks
 * navigation first, so the user stays on the form until TabbedEndViewModel submits successfully or
 * loading fails. Section flags and mode are applied before each child's Init runs, and completion
 * results are copied to the end tab after all four have finished. RequiredCommand repeats the same
 * load.
 */
using ebank.DataBase;
using ebank.Models.Base;
using System.Windows.Input;
using ebank.Helpers;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using Plugin.Fingerprint;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.Generic;

namespace ebank.ViewModels
{
    public class TabbedFormInformationViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;
        /// <summary>
        /// Child view models are created once in the constructor and exposed through public
        /// properties that raise change notifications.
        /// </summary>
        private AddressViewModel _addressViewModel;
        private ProfileViewModel _profileViewModel;
        private PersonChildrenViewModel _personChildrenViewModel;
        private TabbedEndViewModel _tabbedEndViewModel;
        private BaseCallInfo _Data;
        /// <summary>
        /// Section flags start true, so every section is shown until a campaign definition says
        /// otherwise.
        /// </summary>
        private bool _ShowAddressSection;
        private bool _ShowBeneficiarySection;
        private bool _ShowChildrenSection;
        private bool _ShowPersonalSection;
        private int _CampaingId;
        private string _StatusMode;
        private bool _PersonalInfoCompleted;
        private bool _AddressInfoCompleted;

        public TabbedFormInformationViewModel(
            INavService navService, IApiDataService apiDataService, 
            IAnalyticsService analyticsService,
            Acr.UserDialogs.IUserDialogs dialogs,
            DataBase.IPathService dbPathService,
            AppData data
            ) : base(navService, analyticsService, dialogs, dbPathService, data)
        {

            this._ApiDataService = apiDataService;
            this.Data = new BaseCallInfo();

            this._ShowAddressSection = true;
            this._ShowBeneficiarySection = true;
            this._ShowChildrenSection = true;
            this._ShowPersonalSection = true;

            this._CampaingId = 0;

            // GetCustomerDataAsync later configures and initializes these same resolved instances.
            this._addressViewModel = App.Container.Resolve<AddressViewModel>();
            this._profileViewModel = App.Container.Resolve<ProfileViewModel>();
            this._personChildrenViewModel = App.Container.Resolve<PersonChildrenViewModel>();
            this._tabbedEndViewModel = App.Container.Resolve<TabbedEndViewModel>();

            // Reruns the whole load, for example after the error alert; IsBusy guards it like any
            // other call.
            RequiredCommand = new Command(async () => await GetCustomerDataAsync());

            _PersonalInfoCompleted = false;
            _AddressInfoCompleted = false;
        }

        public AddressViewModel addressViewModel { get { return _addressViewModel; } set { _addressViewModel = value; OnPropertyChanged("addressViewModel"); } }
        public ProfileViewModel profileViewModel { get { return _profileViewModel; } set { _profileViewModel = value; OnPropertyChanged("profileViewModel"); } }
        public PersonChildrenViewModel personChildrenViewModel { get { return _personChildrenViewModel; } set { _personChildrenViewModel = value; OnPropertyChanged("personChildrenViewModel"); } }
        public TabbedEndViewModel tabbedEndViewModel { get { return _tabbedEndViewModel; } set { _tabbedEndViewModel = value; OnPropertyChanged("tabbedEndViewModel"); } }
        public BaseCallInfo Data { get { return _Data; } set { _Data = value; OnPropertyChanged("Data"); } }
        public bool ShowAddressSection { get { return _ShowAddressSection; } set { _ShowAddressSection = value; OnPropertyChanged("ShowAddressSection"); } }
        public bool ShowBeneficiarySection { get { return _ShowBeneficiarySection; } set { _ShowBeneficiarySection = value; OnPropertyChanged("ShowBeneficiarySection"); } }
        public bool ShowChildrenSection { get { return _ShowChildrenSection; } set { _ShowChildrenSection = value; OnPropertyChanged("ShowChildrenSection"); } }
        public bool ShowPersonalSection { get { return _ShowPersonalSection; } set { _ShowPersonalSection = value; OnPropertyChanged("ShowPersonalSection"); } }
        public int CampaingId { get { return _CampaingId; } set { _CampaingId = value; OnPropertyChanged("CampaingId"); } }
        public string StatusMode { get { return _StatusMode; } set { _StatusMode = value; OnPropertyChanged("StatusMode"); } }
        public bool PersonalInfoCompleted { get { return _PersonalInfoCompleted; } set { _PersonalInfoCompleted = value; OnPropertyChanged("PersonalInfoCompleted"); } }
        public bool AddressInfoCompleted { get { return _AddressInfoCompleted; } set { _AddressInfoCompleted = value; OnPropertyChanged("AddressInfoCompleted"); } }
        public ICommand RequiredCommand { get; }

        public override async Task Init()
        {
            // The lock is set before loading so it is in place while the request runs.
            // TabbedEndViewModel lifts it on successful submission, and the catch block below
            // lifts it on failure.
            NavService.CanNavigate = false;
            await GetCustomerDataAsync();
        }

        private async Task GetCustomerDataAsync()
        {
            if (IsBusy) return;
            IsBusy = true;

            CustomerUpdateCampaignAppResponse ResponseRequest = null;
            try
            {
                using (Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando", new Dictionary<string, string>
                    {
                        { "Method", "TabbedEndViewModel.InsertCustomerDataAsync()" }
                    });
                    // The request carries customer id 0 and no campaign definition id.
                    var aarvi_Rqst = new CustomerUpdateCampaignAppRequest { Cust_Customer_Id = 0 , EBANK_CustomerUpdateCampaignDefinition_Id = null };
                    ResponseRequest = await this._ApiDataService.GetCustomerLastDateUpdate(aarvi_Rqst);

                }
                if (ResponseRequest.SessionTag.IsSuccessFull)
                {
                    // If the response succeeds but has no campaign data, nothing is configured,
                    // the defaults stay and navigation remains locked.
                    if (ResponseRequest.CustomerUpdateCampaignData != null)
                    {
                        StatusMode = ResponseRequest.CustomerUpdateCampaignData.CustomerUpdateCampaignDefinition_Mode;
                        // Each .Value here throws when the server leaves that field null. The
                        // catch then logs the error, unlocks navigation and shows the retry alert.
                        CampaingId = ResponseRequest.CustomerUpdateCampaignData.EBANK_CustomerUpdateCampaignDefinition_Id.Value;
                        // Flags are numeric and only 1 shows a section, so 0, 2 or any other value
                        // hides it.
                        ShowAddressSection = ResponseRequest.CustomerUpdateCampaignData.CustomerUpdateCampaignDefinition_ShowAddressSection.Value == 1;
                        ShowBeneficiarySection = ResponseRequest.CustomerUpdateCampaignData.CustomerUpdateCampaignDefinition_ShowBeneficiarySection.Value == 1;
                        ShowChildrenSection = ResponseRequest.CustomerUpdateCampaignData.CustomerUpdateCampaignDefinition_ShowChildrenSection.Value == 1;
                        ShowPersonalSection = ResponseRequest.CustomerUpdateCampaignData.CustomerUpdateCampaignDefinition_ShowPersonalSection.Value == 1;
                        
                        // The end tab needs the campaign id for its submission request.
                        tabbedEndViewModel.CampaingId = CampaingId;

                        // "OPT" sets only OptionalAvailable and "REQ" sets only RequiredAvailable;
                        // any other mode string clears both.
                        tabbedEndViewModel.OptionalAvailable = _StatusMode == "OPT";
                        tabbedEndViewModel.RequiredAvailable = _StatusMode == "REQ";

                        // These profile and address flags are set before the children's Init calls
                        // below, so each Init runs with them in place.
                        profileViewModel.IsActiveAddress = false;
                        profileViewModel.IsActiveAlternativeEmail = true;

                        addressViewModel.IsActiveAddress = true;

                        // Children are initialized one after another in this order. An exception
                        // in one skips the rest and lands in the catch.
                        await profileViewModel.Init();
                        await addressViewModel.Init();
                        await personChildrenViewModel.Init();
                        await tabbedEndViewModel.Init();

                        // Only in "REQ" mode does the end tab receive section visibility and
                        // completion state, which its submit validation checks. In other modes
                        // those end-tab values are left as they were.
                        if (_StatusMode == "REQ")
                        {
                            tabbedEndViewModel.ShowAddressSection = _ShowAddressSection;
                            tabbedEndViewModel.ShowPersonalSection = _ShowPersonalSection;

                            // Completion is copied only when true, so a false result never clears
                            // a flag already set on the end tab.
                            if (addressViewModel.AddressInfoCompleted)
                                tabbedEndViewModel.AddressInfoCompleted = addressViewModel.AddressInfoCompleted;

                            if (profileViewModel.PersonalInfoCompleted)
                                tabbedEndViewModel.PersonalInfoCompleted = profileViewModel.PersonalInfoCompleted;

                        }
                    }
                }
                else
                {
                    // Reached when the session tag reports failure; navigation stays locked.
                    await this.ShowMessageAsync(ResponseRequest?.SessionTag, false);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", "AgendaViewModel.LoadAgendaAsync()" }
                });
                // Navigation is unlocked on failure so the user can leave a form that could not
                // load; RequiredCommand offers a retry.
                NavService.CanNavigate = true;
                await Dialogs.AlertAsync("No se pudo cargar la información. Intente nuevamente.", "Error", "Aceptar");
            }
            finally
            {
                IsBusy = false;
            }
        }

    }
}
