/*
 * Lists the customer's children and routes to the edit form. Init loads the list from the API with
 * the GetChildrens action and replaces PersonChildrenItem on success, or shows the session message
 * otherwise. The add command opens PersonChildrenEditionViewModel with a null item, which that
 * form treats as a new child; selecting a row passes that child so the form opens in edit mode.
 */
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using Fenvaza.ERP.Services.APP.Models.App.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class PersonChildrenViewModel : BaseViewModel
    {
        #region Constructor

        private readonly IApiDataService _ApiDataService;

        public PersonChildrenViewModel(INavService navService,
                                            IApiDataService apiDataService,
                                            IAnalyticsService analyticsService,
                                            IUserDialogs dialogs,
                                            IPathService dbPathService,
                                            AppData data)
                                            : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            // Starts empty so the view can bind before the first load.
            _PersonChildrenItem = new ObservableCollection<PersonChildrenItem>();
        }

        #endregion Constructor

        #region Properties

        private ObservableCollection<PersonChildrenItem> _PersonChildrenItem;

        public ObservableCollection<PersonChildrenItem> PersonChildrenItem
        {
            get => _PersonChildrenItem;
            set
            {
                _PersonChildrenItem = value;
                OnPropertyChanged("PersonChildrenItem");
            }
        }

        /// <summary>
        /// IsBusy drops overlapping calls and is reset in finally, before the response is checked.
        /// An exception leaves the response null, so the else branch shows the message. The list is
        /// not cleared beforehand, so it keeps its previous contents when a load fails.
        /// </summary>
        private async Task LoadPersonChildrens()
        {
            if (IsBusy) { return; }
            IsBusy = true;
            PersonChildrenAppResponse vloResponse = null; PersonChildrenAppRequest vloRequest = null;

            try
            {
                using (Dialogs.Loading("Cargando Hijos..."))
                {
                    AnalyticsService.TrackEvent("Cargando Hijos", new Dictionary<string, string> { { "Method", "ViewModel.LoadPersonChildrens()" } });

                    vloRequest = new PersonChildrenAppRequest()
                    {
                        Action = ChildrensAction.GetChildrens
                    };

                    vloResponse = await _ApiDataService.CustomerChildrens(vloRequest);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadPersonChildrens()" } });
            }
            finally
            {
                IsBusy = false;
            }

            if (vloResponse != null && vloResponse.SessionTag.IsSuccessFull)
            {
                PersonChildrenItem = new ObservableCollection<PersonChildrenItem>(vloResponse.Childrens);
            }
            else
            {
                await ShowMessageAsync(vloResponse?.SessionTag);
            }
        }
        #endregion Properties

        #region Commands

        public ICommand AddNewChildrenCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // A null parameter makes the edition form reset its fields as a new child with
                    // id 0.
                    await NavService.NavigateTo<PersonChildrenEditionViewModel, PersonChildrenItem>(null);
                });
            }
        }

        public ICommand SelectedItemCommand
        {
            get
            {
                // The tapped child is passed as the navigation parameter and copied into the
                // form's fields.
                return new Command<PersonChildrenItem>(async (PersonChildrenItem obj) =>
                {
                    await NavService.NavigateTo<PersonChildrenEditionViewModel, PersonChildrenItem>(obj);
                });
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Runs the load each time the page initializes.
        /// </summary>
        public override async Task Init()
        {
            await this.LoadPersonChildrens();
        }

        #endregion
    }
}
