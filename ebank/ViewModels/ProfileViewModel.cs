/*
 * Loads the signed-in customer's personal profile from the API service, shows it through
 * change-notifying properties, and sends the edited values back as one update request. Init runs
 * LoadCustomerProfile, which fills the option lists first and then picks the selected gender,
 * marital status, migratory status, countries and region out of those lists by id. The three
 * country commands open a modal selection page and take the chosen country back through a
 * single-use "CountrySelection" message subscription. TakePhotoCommandAsync fills Person_Photo
 * from the camera or the gallery. Loading and saving share the IsBusy flag, so only one of them
 * runs at a time. A successful save also copies the photo to the main master-detail view model.
 */
using ebank.Helpers;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ebank.Views;

namespace ebank.ViewModels
{
    public class ProfileViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved from the container once, when the class is first used, and shared by every
        /// ProfileViewModel instance; SaveProfileCommandAsync calls its Init when the completion
        /// rule is met.
        /// </summary>
        private static TabbedFormInformationViewModel tabbedFormInformationViewModel = App.Container.Resolve<TabbedFormInformationViewModel>();
        /// <summary>
        /// Service that both loads the profile (GetCustomerPersonInfo) and saves it
        /// (UpdateCustomerPersonInfo).
        /// </summary>
        private readonly IApiDataService _ApiDataService;

        /// <summary>
        /// Selected region; LoadCustomerProfile sets it to an item of _DataCUST_RegionList, and a
        /// null value is sent as region id 0 on save.
        /// </summary>
        private RegionItem _CUST_Region;
        private ObservableCollection<RegionItem> _DataCUST_RegionList;
        private ObservableCollection<ListItem> _DataGenre;
        private ObservableCollection<ListItem> _DataMaritalStatus;
        private ObservableCollection<ListItem> _DataMigratoryStatus;
        private string _FullName;
        private string _ImageProfilePath;
        private string _Person_AlternativeEmail;
        private CountryItem _Person_BirthCountry;
        private CountryItem _Person_CitizenshipCountry;
        private DateTime _Person_DateofBirth;
        private ListItem _Person_Gender;
        private DateTime? _Person_IdExpirationDate;
        private string _Person_IdNumber;
        private ListItem _Person_MaritalStatus;
        private ListItem _Person_MigratoryStatus;
        private string _Person_MovilPhoneNumber;
        private string _Person_PersonalEmail;
        /// <summary>
        /// Raw image bytes sent with the update request; the Person_Photo setter keeps
        /// _ProfilePhotoExists and PhotoSource in step with this field.
        /// </summary>
        private byte[] _Person_Photo;
        private string _Person_PreferredName;
        private CountryItem _Person_ResidenceCountry;
        private string _Person_ResidencePhoneNumber;
        private string _Person_WorkEmail;
        private string _Person_WorkPhoneNumber;
        private string _Person_WorkPhoneNumberExtension;
        private bool _ProfilePhotoExists;
        private bool _PersonalInfoCompleted;
        private bool _IsActiveAddress;
        private bool _IsActiveAlternativeEmail;

        public ICommand ChangeAddressCommand { get; }

        /// <summary>
        /// Only builds commands and empty lists; nothing is loaded until Init runs, so the option
        /// lists and DataCountry start out empty.
        /// </summary>
        public ProfileViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, Acr.UserDialogs.IUserDialogs dialogs, DataBase.IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;

            // Each command wraps an async method in a lambda, so exceptions not caught inside
            // those methods surface in the command's async lambda rather than being returned to
            // the caller.
            TakePhotoCommand = new Command(async () => await TakePhotoCommandAsync());
            SaveCommand = new Command(async () => await SaveProfileCommandAsync());
            _DataGenre = new ObservableCollection<ListItem>();
            DataCountry = new List<CountryItem>();
            _DataMaritalStatus = new ObservableCollection<ListItem>();
            _DataCUST_RegionList = new ObservableCollection<RegionItem>();
            _DataMigratoryStatus = new ObservableCollection<ListItem>();
            CitizenshipCountryCommand = new Command(async () => await CitizenshipCountryCommandAsync());
            ResidenceCountryCommand = new Command(async () => await ResidenceCountryCommandAsync());
            BirthCountryCommand = new Command(async () => await BirthCountryCommandAsync());
            DateSelectedCommand = new Command<DateChangedEventArgs>(async (obj) => await DateSelectedCommandAsync(obj));
            ChangeAddressCommand = new Command(async () => GotoChangeAddressCommandAsync());

            // IsActiveAddress starts true, and nothing else in this class changes it, so the
            // completion checks in load and save cannot pass until something outside sets it to
            // false.
            this._IsActiveAddress = true;
            this._IsActiveAlternativeEmail = false;
            this._PersonalInfoCompleted = false;
        }

        /// <summary>
        /// Pushes the address view model through the base navigation helper; this class passes it
        /// no parameters.
        /// </summary>
        private async Task GotoChangeAddressCommandAsync()
        {
            await NavigateTo<AddressViewModel>();
        }

        public Command TakePhotoCommand { get; set; }

        public Command SaveCommand { get; set; }

        public Command CitizenshipCountryCommand { get; set; }

        public Command ResidenceCountryCommand { get; set; }

        public Command BirthCountryCommand { get; set; }

        public Command DateSelectedCommand { get; set; }

        /// <summary>
        /// Set to true only by load or save, and only when IsActiveAddress is false and a photo is
        /// present; nothing here sets it back to false.
        /// </summary>
        public bool PersonalInfoCompleted
        {
            get
            {
                return _PersonalInfoCompleted;
            }

            set
            {
                _PersonalInfoCompleted = value;
                OnPropertyChanged(nameof(PersonalInfoCompleted));
            }
        }

        /// <summary>
        /// Holds the device path of the last captured or picked file; saving does not send it,
        /// since the request carries only the bytes in Person_Photo.
        /// </summary>
        public string ImageProfilePath
        {
            get
            {
                return _ImageProfilePath;
            }

            set
            {
                _ImageProfilePath = value;
                OnPropertyChanged(nameof(ImageProfilePath));
            }
        }

        public bool ProfilePhotoExists
        {
            get { return _ProfilePhotoExists; }
            set
            {
                _ProfilePhotoExists = value;
                OnPropertyChanged(nameof(ProfilePhotoExists));
            }
        }

        /// <summary>
        /// Setting the photo also sets ProfilePhotoExists: a null or zero-length array makes it
        /// false, and any non-empty array makes it true.
        /// </summary>
        public byte[] Person_Photo
        {
            get
            {
                return _Person_Photo;
            }

            set
            {
                _Person_Photo = value;
                // PhotoSource is re-announced only in the non-empty branch, so assigning null or
                // an empty array raises no PhotoSource change.
                if (_Person_Photo != null)
                    if (_Person_Photo.Length != 0)
                    {
                        ProfilePhotoExists = true;
                        OnPropertyChanged(nameof(PhotoSource));
                    }
                    else
                    {
                        ProfilePhotoExists = false;
                    }
                else
                {
                    ProfilePhotoExists = false;
                }

                OnPropertyChanged(nameof(Person_Photo));
            }
        }

        /// <summary>
        /// Built fresh on each read. Null bytes give the bundled "nophoto.png" image, and any
        /// non-null array, even an empty one, gives a stream image. The factory wraps the current
        /// array in a new MemoryStream each time the image is read.
        /// </summary>
        public ImageSource PhotoSource
        {
            get {
                if (_Person_Photo == null)
                    return ImageSource.FromFile("nophoto.png");
                else
                    return ImageSource.FromStream(() => new MemoryStream(_Person_Photo)) as StreamImageSource;
            }
            
        }

        public string Person_IdNumber
        {
            get
            {
                return _Person_IdNumber;
            }

            set
            {
                _Person_IdNumber = value;
                OnPropertyChanged(nameof(Person_IdNumber));
            }
        }

        public string Person_PreferredName
        {
            get
            {
                return _Person_PreferredName;
            }

            set
            {
                _Person_PreferredName = value;
                OnPropertyChanged(nameof(Person_PreferredName));
            }
        }

        public CountryItem Person_BirthCountry
        {
            get
            {
                return _Person_BirthCountry;
            }

            set
            {
                _Person_BirthCountry = value;
                OnPropertyChanged(nameof(Person_BirthCountry));
            }
        }

        public CountryItem Person_CitizenshipCountry
        {
            get
            {
                return _Person_CitizenshipCountry;
            }

            set
            {
                _Person_CitizenshipCountry = value;
                OnPropertyChanged(nameof(Person_CitizenshipCountry));
            }
        }

        public CountryItem Person_ResidenceCountry
        {
            get
            {
                return _Person_ResidenceCountry;
            }

            set
            {
                _Person_ResidenceCountry = value;
                OnPropertyChanged(nameof(Person_ResidenceCountry));
            }
        }

        public ListItem Person_Gender
        {
            get
            {
                return _Person_Gender;
            }

            set
            {
                _Person_Gender = value;
                OnPropertyChanged(nameof(Person_Gender));
            }
        }

        public ListItem Person_MaritalStatus
        {
            get
            {
                return _Person_MaritalStatus;
            }

            set
            {
                _Person_MaritalStatus = value;
                OnPropertyChanged(nameof(Person_MaritalStatus));
            }
        }

        public ListItem Person_MigratoryStatus
        {
            get
            {
                return _Person_MigratoryStatus;
            }

            set
            {
                _Person_MigratoryStatus = value;
                OnPropertyChanged(nameof(Person_MigratoryStatus));
            }
        }

        /// <summary>
        /// Non-nullable, so an unset date is DateTime.MinValue; the save request sends whatever
        /// value this holds.
        /// </summary>
        public DateTime Person_DateofBirth
        {
            get
            {
                return _Person_DateofBirth;
            }

            set
            {
                _Person_DateofBirth = value;
                OnPropertyChanged(nameof(Person_DateofBirth));
            }
        }

        public string Person_ResidencePhoneNumber
        {
            get
            {
                return _Person_ResidencePhoneNumber;
            }

            set
            {
                _Person_ResidencePhoneNumber = value;
                OnPropertyChanged(nameof(Person_ResidencePhoneNumber));
            }
        }

        public string Person_WorkPhoneNumber
        {
            get
            {
                return _Person_WorkPhoneNumber;
            }

            set
            {
                _Person_WorkPhoneNumber = value;
                OnPropertyChanged(nameof(Person_WorkPhoneNumber));
            }
        }

        public string Person_MovilPhoneNumber
        {
            get
            {
                return _Person_MovilPhoneNumber;
            }

            set
            {
                _Person_MovilPhoneNumber = value;
                OnPropertyChanged(nameof(Person_MovilPhoneNumber));
            }
        }

        public string Person_WorkEmail
        {
            get
            {
                return _Person_WorkEmail;
            }

            set
            {
                _Person_WorkEmail = value;
                OnPropertyChanged(nameof(Person_WorkEmail));
            }
        }

        public string Person_PersonalEmail
        {
            get
            {
                return _Person_PersonalEmail;
            }

            set
            {
                _Person_PersonalEmail = value;
                OnPropertyChanged(nameof(Person_PersonalEmail));
            }
        }

        public string Person_AlternativeEmail
        {
            get
            {
                return _Person_AlternativeEmail;
            }

            set
            {
                _Person_AlternativeEmail = value;
                OnPropertyChanged(nameof(Person_AlternativeEmail));
            }
        }

        public string Person_WorkPhoneNumberExtension
        {
            get
            {
                return _Person_WorkPhoneNumberExtension;
            }

            set
            {
                _Person_WorkPhoneNumberExtension = value;
                OnPropertyChanged(nameof(Person_WorkPhoneNumberExtension));
            }
        }

        public string FullName
        {
            get
            {
                return _FullName;
            }

            set
            {
                _FullName = value;
                OnPropertyChanged(nameof(FullName));
            }
        }

        public DateTime? Person_IdExpirationDate
        {
            get
            {
                return _Person_IdExpirationDate;
            }

            set
            {
                _Person_IdExpirationDate = value;
                OnPropertyChanged(nameof(Person_IdExpirationDate));
            }
        }

        /// <summary>
        /// When true, load and save both skip setting PersonalInfoCompleted.
        /// </summary>
        public bool IsActiveAddress
        {
            get { return _IsActiveAddress; }
            set
            {
                _IsActiveAddress = value;
                OnPropertyChanged(nameof(IsActiveAddress));
            }
        }

        public bool IsActiveAlternativeEmail
        {
            get { return _IsActiveAlternativeEmail; }
            set
            {
                _IsActiveAlternativeEmail = value;
                OnPropertyChanged(nameof(IsActiveAlternativeEmail));
            }
        }

        /// <summary>
        /// Plain auto-property that raises no change notice. It is handed as the parameter to the
        /// country selection page, so it must be loaded before a country command is used, or that
        /// page gets the empty list built in the constructor.
        /// </summary>
        public List<CountryItem> DataCountry { get; set; }

        /// <summary>
        /// Option lists for the pickers; LoadCustomerProfile replaces each one as a whole
        /// collection and then picks the selected item from it.
        /// </summary>
        public ObservableCollection<ListItem> DataGenre
        {
            get
            {
                return _DataGenre;
            }

            set
            {
                _DataGenre = value;
                OnPropertyChanged(nameof(DataGenre));
            }
        }

        public ObservableCollection<ListItem> DataMaritalStatus
        {
            get
            {
                return _DataMaritalStatus;
            }

            set
            {
                _DataMaritalStatus = value;
                OnPropertyChanged(nameof(DataMaritalStatus));
            }
        }

        public ObservableCollection<ListItem> DataMigratoryStatus
        {
            get
            {
                return _DataMigratoryStatus;
            }

            set
            {
                _DataMigratoryStatus = value;
                OnPropertyChanged(nameof(DataMigratoryStatus));
            }
        }

        public ObservableCollection<RegionItem> DataCUST_RegionList
        {
            get
            {
                return _DataCUST_RegionList;
            }

            set
            {
                _DataCUST_RegionList = value;
                OnPropertyChanged(nameof(DataCUST_RegionList));
            }
        }

        public bool PersonInformationUpdateRequired { get; set; }

        /// <summary>
        /// Load matches the region by CUST_Region_Id against the response's region id; if no entry
        /// matches, this becomes null and is saved as 0.
        /// </summary>
        public RegionItem CUST_Region
        {
            get { return _CUST_Region; }
            set
            {
                _CUST_Region = value;
                OnPropertyChanged(nameof(CUST_Region));
            }
        }

        /// <summary>
        /// Keeps only the date part of the picked value: a NewDate of 1990-05-04 14:30 is stored as
        /// 1990-05-04 00:00. It writes the backing field, so no Person_DateofBirth change is raised
        /// here.
        /// </summary>
        private async Task DateSelectedCommandAsync(DateChangedEventArgs obj)
        {
            _Person_DateofBirth = obj.NewDate.Date;
        }

        /// <summary>
        /// The subscription is made before the modal page opens, so it is already listening when a
        /// selection comes back.
        /// </summary>
        private async Task BirthCountryCommandAsync()
        {
            // Drops any subscription left by an earlier country command, so each tap leaves
            // exactly one handler. All three country commands share this message key, so the
            // command tapped last decides which field the next selection fills.
            MessagingCenter.Unsubscribe<ProfileViewModel, CountryItem>(this, "CountrySelection");
            // MessagingCenter matches on both sender type and message key, so only
            // "CountrySelection" messages sent with a ProfileViewModel sender and a CountryItem
            // argument reach this handler.
            MessagingCenter.Subscribe<ProfileViewModel, CountryItem>(this, "CountrySelection", (sender, obj) =>
            {
                Person_BirthCountry = obj;
                // Unsubscribes after the first message, so a later selection made for another
                // purpose does not overwrite the birth country.
                MessagingCenter.Unsubscribe<ProfileViewModel, CountryItem>(this, "CountrySelection");
            });
            // Passes the full DataCountry list to the selection page; the chosen item comes back
            // through the message handler above, not as a return value.
            await NavService.NavigateModalTo<CountrySelectionViewModel, List<CountryItem>>(DataCountry);
        }

        /// <summary>
        /// Same subscribe, navigate and single-use pattern as BirthCountryCommandAsync, but the
        /// selection fills Person_ResidenceCountry.
        /// </summary>
        private async Task ResidenceCountryCommandAsync()
        {
            MessagingCenter.Unsubscribe<ProfileViewModel, CountryItem>(this, "CountrySelection");
            MessagingCenter.Subscribe<ProfileViewModel, CountryItem>(this, "CountrySelection", (sender, obj) =>
            {
                Person_ResidenceCountry = obj;
                MessagingCenter.Unsubscribe<ProfileViewModel, CountryItem>(this, "CountrySelection");
            });
            await NavService.NavigateModalTo<CountrySelectionViewModel, List<CountryItem>>(DataCountry);
        }

        /// <summary>
        /// Same pattern again; the selection fills Person_CitizenshipCountry.
        /// </summary>
        private async Task CitizenshipCountryCommandAsync()
        {
            MessagingCenter.Unsubscribe<ProfileViewModel, CountryItem>(this, "CountrySelection");
            MessagingCenter.Subscribe<ProfileViewModel, CountryItem>(this, "CountrySelection", (sender, obj) =>
            {
                Person_CitizenshipCountry = obj;
                MessagingCenter.Unsubscribe<ProfileViewModel, CountryItem>(this, "CountrySelection");
            });
            await NavService.NavigateModalTo<CountrySelectionViewModel, List<CountryItem>>(DataCountry);
        }

        /// <summary>
        /// Sends every editable field as one request, then reports the server's result to the user.
        /// The result is handled after the finally block, so the loading dialog is already closed
        /// and IsBusy cleared when the message appears.
        /// </summary>
        private async Task SaveProfileCommandAsync()
        {
            // Guard against running twice. A second tap while a save or a load is in progress
            // returns without doing anything, because both methods use the same flag.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            BaseAppResponse response = null;
            try
            {
                // The loading overlay stays up until this using block ends, which covers the
                // request, the call and the optional tabbed-form Init.
                using (Dialogs.Loading("Salvando Perfil...", showMask: true))
                {
                    base.AnalyticsService.TrackEvent("Salvando Informacion perfil cliente", new Dictionary<string, string>
                    {
                        { "Method", "ProfileViewModel.SaveProfileCommandAsync()" }
                    });
                    // Null selections are sent as id 0; for example, with no marital status
                    // chosen, Person_MaritalStatus_ID is 0. A country whose SYS_Country_ID has no
                    // value makes .Value throw, and the catch below handles it, leaving response
                    // null. The last-update stamp is local device time.
                    var request = new UpdateCustomerInformationAppRequest()
                    {
                        Cust_Customer_Id = Settings.ApiCustomerID,
                        CUST_Region_Id = this.CUST_Region != null ? this.CUST_Region.CUST_Region_Id : 0,
                        Data = new CustomerInformation()
                        {
                            FullName = this.FullName,
                            Person_AlternativeEmail = this.Person_AlternativeEmail,
                            Person_BirthCountry_ID = this.Person_BirthCountry != null ? this.Person_BirthCountry.SYS_Country_ID.Value : 0,
                            Person_CitizenshipCountry_ID = this.Person_CitizenshipCountry != null ? this.Person_CitizenshipCountry.SYS_Country_ID.Value : 0,
                            Person_DateofBirth = this.Person_DateofBirth,
                            Person_Gender_ID = this.Person_Gender != null ? this.Person_Gender.DATA_ListValues_Id : 0,
                            Person_IdNumber = this.Person_IdNumber,
                            Person_InformationLastUpdate = DateTime.Now,
                            Person_MaritalStatus_ID = this.Person_MaritalStatus != null ? this.Person_MaritalStatus.DATA_ListValues_Id : 0,
                            Person_MigratoryStatus_ID = this.Person_MigratoryStatus != null ? this.Person_MigratoryStatus.DATA_ListValues_Id : 0,
                            Person_MovilPhoneNumber = this.Person_MovilPhoneNumber,
                            Person_PreferredName = this.Person_PreferredName,
                            Person_PersonalEmail = this.Person_PersonalEmail,
                            Person_WorkEmail = this.Person_WorkEmail,
                            Person_Photo = this.Person_Photo,
                            Person_WorkPhoneNumber = this.Person_WorkPhoneNumber,
                            Person_WorkPhoneNumberExtension = this.Person_WorkPhoneNumberExtension,
                            Person_ResidenceCountry_ID = this.Person_ResidenceCountry != null ? this.Person_ResidenceCountry.SYS_Country_ID.Value : 0,
                            Person_ResidencePhoneNumber = this.Person_ResidencePhoneNumber,
                        }
                    };
                    // Awaited inside the try block, so a thrown exception leaves response null and
                    // the failure message path runs below.
                    response = await _ApiDataService.UpdateCustomerPersonInfo(request);

                    // Same completion rule as in LoadCustomerProfile. It is checked whether or not
                    // the server reported success, because response is not read here.
                    if (!IsActiveAddress && Person_Photo != null)
                    {
                        PersonalInfoCompleted = true; 
                        // Reloads the shared tabbed form view model while the loading overlay is
                        // still shown.
                        await tabbedFormInformationViewModel.Init();
                    }

                }
            }
            catch (Exception ex)
            {
                // Errors are only logged to analytics here; the user sees the failure message
                // below because response is still null.
                base.AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", "ProfileViewModel.SaveProfileCommandAsync()" }
                });
            }
            finally
            {
                // Cleared on every path, including exceptions, so the next load or save is not
                // blocked.
                IsBusy = false;
            }

            // Success requires both a response and a successful session tag.
            if (response != null && response.SessionTag.IsSuccessFull)
            {
                // Assumes the app's main page is a MasterDetailPage whose BindingContext is
                // MainMasterDetailViewModel, so the side menu shows the saved photo without being
                // reloaded.
                var master = Xamarin.Forms.Application.Current.MainPage as MasterDetailPage;
                var mainModel = master.BindingContext as MainMasterDetailViewModel;
                mainModel.Photo = Person_Photo;
                // With ?. the comparison is false when ProfileTransformations is null, so a
                // transformation is added only when the collection exists and is empty.
                if (mainModel.ProfileTransformations?.Count == 0)
                    mainModel.AddTransformation();

                await base.ShowMessageAsync(response.SessionTag, true);
            }
            else
            {
                // Reached on a server failure or an exception; in the exception case response is
                // null and the tag passed is null.
                await base.ShowMessageAsync(response?.SessionTag, false);
            }
        }

        /// <summary>
        /// Asks for camera permission, shows an optional configured notice, then lets the user take
        /// a photo with the camera or pick one from the gallery, and stores the result as
        /// Person_Photo.
        /// </summary>
        private async Task TakePhotoCommandAsync()
        {
            // Checks the current status first and asks the helper only when it is not already
            // granted; every status other than Granted ends the method silently.
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
            if (status != PermissionStatus.Granted)
                status = await PermissionHelper.CheckPermissions(Permission.Camera);

            if (status == PermissionStatus.Granted)
            {
                // Shows the "Parameters_ProfilePhotoMessage" app parameter as an alert before the
                // choice, but only if the parameter exists and its value is not empty. If several
                // parameters share the keyword, the first one is used.
                if (Data?.AppInfo?.AppParams != null)
                    if (this.Data.AppInfo.AppParams.Any(x => x.Parameter_KeyWord == "Parameters_ProfilePhotoMessage"))
                    {
                        var campo = this.Data.AppInfo.AppParams.First(x => x.Parameter_KeyWord == "Parameters_ProfilePhotoMessage");
                        if (!string.IsNullOrEmpty(campo.Parameter_Value))
                        {
                            await this.Dialogs.AlertAsync(campo.Parameter_Value);
                        }
                    }

                // Returns the text of the tapped button. "Cancelar" stops here, "Tomar Foto" opens
                // the camera, and any other answer goes to the gallery branch.
                string resp = await Dialogs.ActionSheetAsync("Seleccionar Foto", "Cancelar", null, null, "Tomar Foto", "Seleccionar de Galería");

                if (resp == "Cancelar")
                {
                    return;
                }

                MediaFile file = null;

                // Camera capture prefers the front camera, allows cropping, drops metadata and
                // uses compression quality 25; the gallery branch uses medium size and the same
                // quality without rotating.
                if (resp == "Tomar Foto")
                    file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        AllowCropping = true,
                        CompressionQuality = 25,
                        DefaultCamera = CameraDevice.Front,
                        SaveMetaData = false
                    });
                else
                    file = await CrossMedia.Current.PickPhotoAsync(
                                new PickMediaOptions { CompressionQuality = 25, RotateImage = false, PhotoSize = PhotoSize.Medium});

                // A null file, as when the user backs out of the camera or gallery, leaves the
                // current photo and path unchanged.
                if (file != null)
                {
                    ImageProfilePath = file.Path;
                    using (MemoryStream memory = new MemoryStream())
                    {
                        // The whole image is copied to memory before the MediaFile is disposed, so
                        // the bytes remain usable after the file object is released.
                        file.GetStreamWithImageRotatedForExternalStorage().CopyTo(memory);
                        file.Dispose();
                        // Going through the property setter updates ProfilePhotoExists and
                        // refreshes PhotoSource for the new image.
                        Person_Photo = memory.ToArray();
                    }
                }

            }
        }

        /// <summary>
        /// Loading runs each time Init is called; if a save or load is still running, the IsBusy
        /// guard makes this call do nothing.
        /// </summary>
        public override async Task Init() { await LoadCustomerProfile(); }

        /// <summary>
        /// Fetches the profile and its option lists in one call and copies them into the bindable
        /// properties; on failure it shows the server message, and exceptions are only logged.
        /// </summary>
        private async Task LoadCustomerProfile()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            PersonInformationAppResponse response = null;
            try
            {
                using (Dialogs.Loading("Cargando...", showMask: true))
                {
                    base.AnalyticsService.TrackEvent("Cargando Informacion perfil cliente", new Dictionary<string, string>
                    {
                        { "Method", "ProfileViewModel.LoadCustomerProfile()" }
                    });

                    // Only the call itself runs under the loading overlay; the property
                    // assignments below happen after the overlay closes.
                    response = await _ApiDataService.GetCustomerPersonInfo(new Models.Request.BaseRequest());
                }

                // If the call threw, the catch below runs instead, so this line is reached only
                // with the response the service returned.
                if (response.SessionTag.IsSuccessFull)
                {
                    Person_Photo = response.Data.Person_Photo;
                    FullName = response.Data.FullName;
                    Person_IdNumber = response.Data.Person_IdNumber;
                    // Each option list is replaced before its selection is looked up, so every
                    // selected value is an instance from the bound list, which a picker bound to
                    // both can match.
                    DataGenre = new ObservableCollection<ListItem>(response.DataGenre);
                    // FirstOrDefault gives null when the stored id is not in the list, for example
                    // id 0 with no matching entry; saving then sends 0 again, so an unset value
                    // stays 0 through a load and save.
                    Person_Gender = DataGenre.Where(x => x.DATA_ListValues_Id == response.Data.Person_Gender_ID).FirstOrDefault();
                    // Must be assigned before the three country lookups below, which search this
                    // new list.
                    DataCountry = new List<CountryItem>(response.DataCountry);
                    DataMaritalStatus = new ObservableCollection<ListItem>(response.DataMaritalStatus);
                    DataCUST_RegionList = new ObservableCollection<RegionItem>(response.DataCUST_RegionList);
                    DataMigratoryStatus = new ObservableCollection<ListItem>(response.DataMigratoryStatus);
                    Person_DateofBirth = response.Data.Person_DateofBirth;
                    Person_PreferredName = response.Data.Person_PreferredName;
                    Person_MovilPhoneNumber = response.Data.Person_MovilPhoneNumber;
                    Person_ResidencePhoneNumber = response.Data.Person_ResidencePhoneNumber;
                    Person_WorkPhoneNumber = response.Data.Person_WorkPhoneNumber;
                    Person_WorkPhoneNumberExtension = response.Data.Person_WorkPhoneNumberExtension;
                    Person_WorkEmail = response.Data.Person_WorkEmail;
                    Person_PersonalEmail = response.Data.Person_PersonalEmail;
                    Person_AlternativeEmail = response.Data.Person_AlternativeEmail;
                    // Each country field is resolved by SYS_Country_ID against the freshly loaded
                    // list; an id not in the list leaves that field null.
                    Person_CitizenshipCountry = DataCountry.Where(x => x.SYS_Country_ID == response.Data.Person_CitizenshipCountry_ID).FirstOrDefault();
                    Person_BirthCountry = DataCountry.Where(x => x.SYS_Country_ID == response.Data.Person_BirthCountry_ID).FirstOrDefault();
                    Person_ResidenceCountry = DataCountry.Where(x => x.SYS_Country_ID == response.Data.Person_ResidenceCountry_ID).FirstOrDefault();
                    Person_MaritalStatus = DataMaritalStatus.Where(x => x.DATA_ListValues_Id == response.Data.Person_MaritalStatus_ID).FirstOrDefault();
                    Person_MigratoryStatus = DataMigratoryStatus.Where(x => x.DATA_ListValues_Id == response.Data.Person_MigratoryStatus_ID).FirstOrDefault();
                    // The region id is read from the top level of the response, not from
                    // response.Data like the other fields.
                    CUST_Region = DataCUST_RegionList.Where(x => x.CUST_Region_Id == response.CUST_Region_Id).FirstOrDefault();

                    // Returning from inside the try still runs the finally block, so IsBusy is
                    // cleared on this path too.
                    if (!IsActiveAddress && Person_Photo != null)
                    {
                        PersonalInfoCompleted = true;
                        return;
                    }
                }
                else
                {
                    // The server's message is shown while IsBusy is still true, because the
                    // finally block runs after this await finishes.
                    await base.ShowMessageAsync(response?.SessionTag, false);
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including any from the assignments above, are only logged;
                // properties set before the failure keep their new values.
                base.AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", "ProfileViewModel.LoadCustomerProfile()" }
                });
            }
            finally
            {
                // Always cleared, so a later Init or save can run even after a failed load.
                IsBusy = false;
            }
        }
    }
}
