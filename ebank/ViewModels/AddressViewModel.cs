/*
 * Loads address reference data (address types, countries and three nested levels of political
 * divisions) and the user's stored address from the API, exposes them as bindable lists and
 * selections, and saves edits back. Init calls LoadDataAsync, which fills the bound lists, keeps
 * the unfiltered division lists in the _Original fields and then hands the response to LoadData to
 * preselect the stored address. The selection setters cascade: choosing a country filters level 1,
 * level 1 filters level 2, level 2 filters level 3, and each clears every lower selection.
 * SaveCommand runs SaveDataAsync, which validates, sends Add or Update and reloads the address.
 * IsBusy keeps a load and a save from overlapping.
 */
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using ebank.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class AddressViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once from the container when the type initializes and shared by every instance;
        /// its Init is rerun after a successful save while IsActiveAddress is true.
        /// </summary>
        static TabbedFormInformationViewModel tabbedFormInformationViewModel = App.Container.Resolve<TabbedFormInformationViewModel>();
        //Services
        private readonly IApiDataService _ApiDataService;

        //Local Variables
        private bool _AddressInfoCompleted;
        /// <summary>
        /// Gates both marking the address info as completed after a load or save and refreshing the
        /// tabbed form view model after a save.
        /// </summary>
        private bool _IsActiveAddress;


        //Components
        //List For Binding
        private ObservableCollection<AddressType> _AddressType;
        private ObservableCollection<CountryItem> _Country;
        /// <summary>
        /// The unfiltered division lists from the GetParams response; the cascading setters filter
        /// from these, so they must be assigned before any selection is set to a non-null value, or
        /// the Where call receives a null source and throws.
        /// </summary>
        private List<PoliticalDivisionL1> _OriginalPoliticalDivisionL1;
        /// <summary>
        /// Bound, filtered views that the selection setters replace with a new collection on each
        /// change rather than editing in place.
        /// </summary>
        private ObservableCollection<PoliticalDivisionL1> _PoliticalDivisionL1;
        private List<PoliticalDivisionL2> _OriginalPoliticalDivisionL2;
        private ObservableCollection<PoliticalDivisionL2> _PoliticalDivisionL2;
        private List<PoliticalDivisionL3> _OriginalPoliticalDivisionL3;
        private ObservableCollection<PoliticalDivisionL3> _PoliticalDivisionL3;

        private AddressType _AddressTypeSelected;
        private CountryItem _CountrySelected;
        private PoliticalDivisionL1 _PoliticalDivision1Selected;
        private PoliticalDivisionL2 _PoliticalDivision2Selected;
        private PoliticalDivisionL3 _PoliticalDivision3Selected;
        private string _EntityAddress_PostalCode;
        private string _EntityAddress_DetailedAddress;


        //Commands
        public ICommand SaveCommand { get; }

        //Props
        public bool AddressInfoCompleted
        {
            get => _AddressInfoCompleted;
            set
            {
                _AddressInfoCompleted = value;
                OnPropertyChanged(nameof(AddressInfoCompleted));
            }
        }
        public bool IsActiveAddress
        {
            get => _IsActiveAddress;
            set
            {
                _IsActiveAddress = value;
                OnPropertyChanged(nameof(IsActiveAddress));
            }
        }
        public AddressViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, Acr.UserDialogs.IUserDialogs dialogs, DataBase.IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;

            // Any exception inside SaveDataAsync is caught and tracked there, so it does not
            // escape the command.
            SaveCommand = new Command(async () => await SaveDataAsync());
            _AddressInfoCompleted = false;
            _IsActiveAddress = false;
        }

        public override async Task Init()
        {
            await LoadDataAsync();
        }

        #region List For Binding
        public ObservableCollection<AddressType> AddressType
        {
            get => _AddressType;
            set
            {
                _AddressType = value;
                OnPropertyChanged(nameof(AddressType));
            }
        }

        public ObservableCollection<CountryItem> Country
        {
            get => _Country;
            set
            {
                _Country = value;
                OnPropertyChanged(nameof(Country));
            }
        }

        public ObservableCollection<PoliticalDivisionL1> PoliticalDivisionL1
        {
            get => _PoliticalDivisionL1;
            set
            {
                _PoliticalDivisionL1 = value;
                OnPropertyChanged(nameof(PoliticalDivisionL1));
            }
        }

        public ObservableCollection<PoliticalDivisionL2> PoliticalDivisionL2
        {
            get => _PoliticalDivisionL2;
            set
            {
                _PoliticalDivisionL2 = value;
                OnPropertyChanged(nameof(PoliticalDivisionL2));
            }
        }

        public ObservableCollection<PoliticalDivisionL3> PoliticalDivisionL3
        {
            get => _PoliticalDivisionL3;
            set
            {
                _PoliticalDivisionL3 = value;
                OnPropertyChanged(nameof(PoliticalDivisionL3));
            }
        }
        #endregion

        #region List For Selected
        public AddressType AddressTypeSelected
        {
            get => _AddressTypeSelected;
            set
            {
                _AddressTypeSelected = value;
                OnPropertyChanged(nameof(AddressTypeSelected));
            }
        }

        public CountryItem CountrySelected
        {
            get => _CountrySelected;
            set
            {
                _CountrySelected = value;
                if (_CountrySelected != null)
                {
                    // Example: selecting a country whose SYS_Country_ID is 5 leaves only the level
                    // 1 items whose SYS_Country_ID is 5.
                    PoliticalDivisionL1 = new ObservableCollection<PoliticalDivisionL1>(_OriginalPoliticalDivisionL1.Where(x => x.SYS_Country_ID == _CountrySelected.SYS_Country_ID));
                }
                else
                {
                    PoliticalDivisionL1 = new ObservableCollection<PoliticalDivisionL1>();
                }
                // Lower lists are emptied before the lower selections are cleared, so no stale
                // level 2 or level 3 items stay bound to the old country.
                PoliticalDivisionL2 = new ObservableCollection<PoliticalDivisionL2>();
                PoliticalDivisionL3 = new ObservableCollection<PoliticalDivisionL3>();

                // Each of these assignments runs its own setter, which empties the lists below it
                // again; the level 3 null branch also resets EntityAddress_PostalCode to an empty
                // string, so changing the country clears the postal code.
                PoliticalDivision1Selected = null;
                PoliticalDivision2Selected = null;
                PoliticalDivision3Selected = null;

                OnPropertyChanged(nameof(CountrySelected));
            }
        }

        public PoliticalDivisionL1 PoliticalDivision1Selected
        {
            get => _PoliticalDivision1Selected;
            set
            {
                _PoliticalDivision1Selected = value;
                if (_PoliticalDivision1Selected != null)
                {
                    // Filters from the full level 2 list by the parent's
                    // SYS_PoliticalDivisionL1_ID, not from the currently bound collection.
                    PoliticalDivisionL2 = new ObservableCollection<PoliticalDivisionL2>(_OriginalPoliticalDivisionL2.Where(x => x.SYS_PoliticalDivisionL1_ID == _PoliticalDivision1Selected.SYS_PoliticalDivisionL1_ID));
                }
                else
                {
                    PoliticalDivisionL2 = new ObservableCollection<PoliticalDivisionL2>();
                }
                PoliticalDivisionL3 = new ObservableCollection<PoliticalDivisionL3>();
                PoliticalDivision2Selected = null;
                PoliticalDivision3Selected = null;

                OnPropertyChanged(nameof(PoliticalDivision1Selected));
            }
        }

        /// <summary>
        /// Zero means no stored address is known, and SaveDataAsync then sends Add; LoadData sets
        /// it to the stored address's ID, which turns the next save into an Update.
        /// </summary>
        public int PERS_EntityAddress_ID { get; set; }
        public PoliticalDivisionL2 PoliticalDivision2Selected
        {
            get => _PoliticalDivision2Selected;
            set
            {
                _PoliticalDivision2Selected = value;
                if (_PoliticalDivision2Selected != null)
                {
                    // Same cascade one level down: only level 3 items whose
                    // SYS_PoliticalDivisionL2_ID matches the selected level 2 item remain.
                    PoliticalDivisionL3 = new ObservableCollection<PoliticalDivisionL3>(_OriginalPoliticalDivisionL3.Where(x => x.SYS_PoliticalDivisionL2_ID == _PoliticalDivision2Selected.SYS_PoliticalDivisionL2_ID));
                }
                else
                {
                    PoliticalDivisionL3 = new ObservableCollection<PoliticalDivisionL3>();
                }
                PoliticalDivision3Selected = null;

                OnPropertyChanged(nameof(PoliticalDivision2Selected));
            }
        }

        public PoliticalDivisionL3 PoliticalDivision3Selected
        {
            get => _PoliticalDivision3Selected;
            set
            {
                _PoliticalDivision3Selected = value;
                if (_PoliticalDivision3Selected != null)
                {
                    // A level 3 item with a null or empty postal code leaves the current postal
                    // code unchanged instead of clearing it; only a null selection clears it.
                    if (!string.IsNullOrEmpty(_PoliticalDivision3Selected.PoliticalDivisionL3_PostalCode))
                    {
                        EntityAddress_PostalCode = _PoliticalDivision3Selected.PoliticalDivisionL3_PostalCode;
                    }
                }
                else
                {
                    EntityAddress_PostalCode = string.Empty;
                }

                OnPropertyChanged(nameof(PoliticalDivision3Selected));
            }
        }

        public string EntityAddress_PostalCode
        {
            get => _EntityAddress_PostalCode;
            set
            {
                _EntityAddress_PostalCode = value;
                OnPropertyChanged(nameof(EntityAddress_PostalCode));
            }
        }

        public string EntityAddress_DetailedAddress
        {
            get => _EntityAddress_DetailedAddress;
            set
            {
                _EntityAddress_DetailedAddress = value;
                OnPropertyChanged(nameof(EntityAddress_DetailedAddress));
            }
        }
        #endregion

        /// <summary>
        /// Returns silently if another load or save is running; the loading dialog is closed when
        /// the using block disposes it, including when an exception is thrown.
        /// </summary>
        private async Task LoadDataAsync()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            AddressAppResponse addressAppResponse = null;
            try
            {
                using (Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando Datos", new Dictionary<string, string> { { "Method", $"AddressViewModel.LoadDataAsync()" } });


                    //Api Service
                    var Request = new AddressAppRequest();
                    Request.Action = AddressAction.GetParams;
                    addressAppResponse = await _ApiDataService.AddressOperations(Request);
                    // A failed session is reported to the user through ShowMessageAsync, while
                    // exceptions are only recorded through TrackError and shown to no one.
                    if (addressAppResponse.SessionTag.IsSuccessFull)
                    {
                        // Writes the backing field directly, so no change notification for
                        // AddressInfoCompleted is raised here.
                        if (_IsActiveAddress && addressAppResponse != null)
                        {
                            _AddressInfoCompleted = true;
                        }
                        // The bound division lists start unfiltered; LoadData narrows them through
                        // the cascading setters when a stored address exists.
                        AddressType = new ObservableCollection<AddressType>(addressAppResponse.DataAddressType);
                        Country = new ObservableCollection<CountryItem>(addressAppResponse.DataCountry);
                        PoliticalDivisionL1 = new ObservableCollection<PoliticalDivisionL1>(addressAppResponse.PoliticalDivisionL1);
                        // The bound collection is built as a copy of the response list, so later
                        // filtering replaces the bound collection while this full list stays
                        // intact for future filters.
                        _OriginalPoliticalDivisionL1 = addressAppResponse.PoliticalDivisionL1;

                        PoliticalDivisionL2 = new ObservableCollection<PoliticalDivisionL2>(addressAppResponse.PoliticalDivisionL2);
                        _OriginalPoliticalDivisionL2 = addressAppResponse.PoliticalDivisionL2;

                        PoliticalDivisionL3 = new ObservableCollection<PoliticalDivisionL3>(addressAppResponse.PoliticalDivisionL3);
                        _OriginalPoliticalDivisionL3 = addressAppResponse.PoliticalDivisionL3;

                        // Must run after the _Original lists are assigned, because the selections
                        // it sets filter from them.
                        LoadData(addressAppResponse);
                    }
                    else
                    {
                        await ShowMessageAsync(addressAppResponse?.SessionTag, false);
                    }
                }
            }
            catch (Exception ex)
            {

                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", $"AddressViewModel.LoadDataAsync()" } });
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Applies the stored address with the highest PERS_EntityAddress_ID; with an empty Address
        /// list nothing is selected and the ID stays as it was. Example: stored IDs 3 and 7 select
        /// the address with ID 7.
        /// </summary>
        private void LoadData(AddressAppResponse addressAppResponse)
        {
            if (addressAppResponse.Address.Count > 0)
            {
                AddressItem vloAddress = addressAppResponse.Address.OrderByDescending(x => x.PERS_EntityAddress_ID).FirstOrDefault();

                AddressTypeSelected = AddressType.Where(x => x.PERS_AddressType_ID == vloAddress.PERS_AddressType_ID).FirstOrDefault();
                // Selections are set from country downward because each setter rebuilds the next
                // list; the level 1 lookup below searches the collection the country setter has
                // just filtered, and so on for levels 2 and 3.
                CountrySelected = Country.Where(x => x.SYS_Country_ID == vloAddress.SYS_Country_ID).FirstOrDefault();
                PoliticalDivision1Selected = PoliticalDivisionL1.Where(x => x.SYS_PoliticalDivisionL1_ID == vloAddress.SYS_PoliticalDivisionL1_ID).FirstOrDefault();
                PoliticalDivision2Selected = PoliticalDivisionL2.Where(x => x.SYS_PoliticalDivisionL2_ID == vloAddress.SYS_PoliticalDivisionL2_ID).FirstOrDefault();
                PoliticalDivision3Selected = PoliticalDivisionL3.Where(x => x.SYS_PoliticalDivisionL3_ID == vloAddress.SYS_PoliticalDivisionL3_ID).FirstOrDefault();
                // The postal code ends as the selected level 3 item's code when it has one and as
                // "-" otherwise; the address's own stored postal code is not read here.
                EntityAddress_PostalCode = "-";
                // Recording the ID makes the next save an Update of this address instead of an
                // Add.
                PERS_EntityAddress_ID = vloAddress.PERS_EntityAddress_ID;
                if (PoliticalDivision3Selected != null && !string.IsNullOrEmpty(PoliticalDivision3Selected.PoliticalDivisionL3_PostalCode))
                {
                    EntityAddress_PostalCode = PoliticalDivision3Selected.PoliticalDivisionL3_PostalCode;
                }
                EntityAddress_DetailedAddress = vloAddress.EntityAddress_DetailedAddress;
            }
        }

        /// <summary>
        /// Fetches only the stored addresses and reapplies them through LoadData, leaving the
        /// reference lists from the earlier GetParams load in place. It has no busy guard and no
        /// try block of its own; it is called only inside SaveDataAsync's try, which catches its
        /// exceptions.
        /// </summary>
        private async Task GetAddressAsync()
        {
            AddressAppResponse addressAppResponse = null;
            //Api Service
            var Request = new AddressAppRequest();
            Request.Action = AddressAction.GetAddress;
            addressAppResponse = await _ApiDataService.AddressOperations(Request);
            if (addressAppResponse.SessionTag.IsSuccessFull)
            {
                LoadData(addressAppResponse);
            }
            else
            {
                await ShowMessageAsync(addressAppResponse?.SessionTag, false);
            }
        }

        /// <summary>
        /// Validation runs while IsBusy is already true, so a second tap cannot start another save
        /// while an alert is shown.
        /// </summary>
        private async Task SaveDataAsync()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            if (!await ValidateDataAsync())
            {
                // The early return comes before the try/finally, so IsBusy has to be reset here by
                // hand.
                IsBusy = false;
                return;
            }
            AddressAppResponse addressAppResponse = null;
            try
            {
                // After validation every selection used in the request below is non-null, so
                // reading their members does not dereference a null selection.
                using (Dialogs.Loading("Salvando datos..."))
                {
                    AnalyticsService.TrackEvent("Salvando datos", new Dictionary<string, string> { { "Method", $"AddressViewModel.SaveDataAsync()" } });

                    //Api Service
                    AddressAppRequest request = new AddressAppRequest
                    {
                        Action = PERS_EntityAddress_ID == 0 ? AddressAction.Add : AddressAction.Update,
                        Item = new AddressItem
                        {
                            EntityAddress_DetailedAddress= EntityAddress_DetailedAddress,
                            EntityAddress_PostalCode= EntityAddress_PostalCode,
                            PERS_AddressType_ID=AddressTypeSelected.PERS_AddressType_ID.Value,
                            PERS_EntityAddress_ID=PERS_EntityAddress_ID,
                            SYS_Country_ID= CountrySelected.SYS_Country_ID.Value,
                            SYS_PoliticalDivisionL1_ID = PoliticalDivision1Selected.SYS_PoliticalDivisionL1_ID,
                            SYS_PoliticalDivisionL2_ID = PoliticalDivision2Selected.SYS_PoliticalDivisionL2_ID,
                            SYS_PoliticalDivisionL3_ID = PoliticalDivision3Selected.SYS_PoliticalDivisionL3_ID,                            
                        }
                    };

                    // The action is chosen from PERS_EntityAddress_ID: 0 sends Add, and any loaded
                    // ID such as 7 sends Update for that address.
                    addressAppResponse = await _ApiDataService.AddressOperations(request);
                    if (addressAppResponse.SessionTag.IsSuccessFull)
                    {
                        if (_IsActiveAddress && addressAppResponse != null)
                        {
                            _AddressInfoCompleted = true;
                            // Reinitializes the shared tabbed form view model so it sees the
                            // completed address section.
                            await tabbedFormInformationViewModel.Init();
                        }
                        // Reloading picks up the ID of a newly added address, since LoadData takes
                        // the highest ID, so a second save updates it instead of adding a
                        // duplicate.
                        await GetAddressAsync();
                    }
                    else
                    {
                        await ShowMessageAsync(addressAppResponse?.SessionTag, false);
                    }
                }
            }
            catch (Exception ex)
            {

                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", $"AddressViewModel.SaveDataAsync()" } });
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Checks the fields in form order and stops at the first missing one, showing one alert
        /// and returning false; the postal code is not checked.
        /// </summary>
        private async Task<bool> ValidateDataAsync()
        {
            bool vlbIsValid = true;

            if (AddressTypeSelected == null)
            {
                vlbIsValid = false;
                await Dialogs.AlertAsync("Tipo de dirección requerida");
                return vlbIsValid;
            }
            if (CountrySelected == null && vlbIsValid)
            {
                vlbIsValid = false;
                await Dialogs.AlertAsync("Pais es requerido");
                return vlbIsValid;
            }
            if (PoliticalDivision1Selected == null && vlbIsValid)
            {
                vlbIsValid = false;
                // The field label comes from the selected country, so the message names that
                // country's own level 1 division; CountrySelected is known to be non-null because
                // the previous check passed.
                await Dialogs.AlertAsync(CountrySelected.Country_PoliticalDivisionL1_Name + " requerido");
                return vlbIsValid;
            }
            if (PoliticalDivision2Selected == null && vlbIsValid)
            {
                vlbIsValid = false;
                await Dialogs.AlertAsync(CountrySelected.Country_PoliticalDivisionL2_Name + " requerida");
                return vlbIsValid;
            }
            if (PoliticalDivision3Selected == null && vlbIsValid)
            {
                vlbIsValid = false;
                await Dialogs.AlertAsync(CountrySelected.Country_PoliticalDivisionL3_Name + " requerida");
                return vlbIsValid;
            }
            // A detailed address made only of whitespace fails the same way as an empty one.
            if (string.IsNullOrWhiteSpace(EntityAddress_DetailedAddress) && vlbIsValid)
            {
                vlbIsValid = false;
                await Dialogs.AlertAsync("Otras señas es requerida");
                return vlbIsValid;
            }
            return vlbIsValid;
        }
    }
}
