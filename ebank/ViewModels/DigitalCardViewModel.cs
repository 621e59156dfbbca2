/*
 * Backs a two-sided digital card screen. The constructor picks the back image and whether the
 * company name shows, based on the server-reported app name. A command flips IsFront and IsBack
 * together, and LoadCustomerProfile fills the bindable profile fields from one API call. Every
 * field setter raises its own change notification, and setting Person_Photo also updates
 * ProfilePhotoExists and refreshes PhotoSource. Init does nothing, so the fields stay null until
 * LoadCustomerProfile is awaited, and the base-class IsBusy flag keeps two profile loads from
 * overlapping.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Services;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class DigitalCardViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;
        /// <summary>
        /// Backing fields for the card face flags; the constructor starts them opposite and the
        /// flip command keeps them opposite.
        /// </summary>
        private bool _IsFront;
        private bool _IsBack;

        /// <summary>
        /// Set only in the constructor here and raises no change notification, so a later
        /// assignment would not reach existing bindings.
        /// </summary>
        public bool IsCompanyNameVisible { get; set; }

        public ImageSource DigitalCardBackImage { get; set; }

        public DigitalCardViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data)
            : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            IsFront = true;
            IsBack = false;
            IsCompanyNameVisible = true;
            // Default back image; it is replaced below when the app name matches.
            DigitalCardBackImage = ImageSource.FromFile("DigitalCard");

            // Case-sensitive substring test on the server-reported app name; a match swaps the
            // back image and hides the company name.
            if (data.AppInfo.ServerApplicationInfo_AppName.Contains("QUANONIA"))
            {
                DigitalCardBackImage = ImageSource.FromFile("DigitalCardBack");
                IsCompanyNameVisible = false;
            }

        }

        /// <summary>
        /// The getter builds a new Command on each read. Both flags are negated together: starting
        /// from IsFront true and IsBack false, one tap gives false/true and a second tap restores
        /// true/false.
        /// </summary>
        public ICommand GotoDigitalCardCommand => new Command(async () => {
            IsBack = !IsBack;
            IsFront = !IsFront;
        });

        public bool IsFront
        {
            get => _IsFront;
            set
            {

                _IsFront = value;
                OnPropertyChanged(nameof(IsFront));
            }
        }

        public bool IsBack
        {
            get => _IsBack;
            set
            {
                _IsBack = value;
                OnPropertyChanged(nameof(IsBack));
            }
        }

        /// <summary>
        /// Loads nothing; the card stays empty until LoadCustomerProfile runs.
        /// </summary>
        public override async Task Init()
        {

        }

        bool _ProfilePhotoExists;
        public bool ProfilePhotoExists
        {
            get
            {
                return _ProfilePhotoExists;
            }
            set
            {
                _ProfilePhotoExists = value;
                OnPropertyChanged(nameof(ProfilePhotoExists));
            }
        }

        /// <summary>
        /// Raw photo bytes from the profile response; PhotoSource reads this field directly.
        /// </summary>
        byte[] _Person_Photo;
        public byte[] Person_Photo
        {
            get
            {
                return _Person_Photo;
            }
            set
            {
                _Person_Photo = value;
                // Null and zero-length arrays both leave ProfilePhotoExists false. Only a
                // non-empty array sets it true and raises the PhotoSource notification, so the
                // image is rebuilt.
                if (_Person_Photo != null)
                {
                    if (_Person_Photo.Length > 0)
                    {
                        ProfilePhotoExists = true;
                        OnPropertyChanged("PhotoSource");
                    }
                    else
                    {
                        ProfilePhotoExists = false;
                    }
                }
                else
                {
                    ProfilePhotoExists = false;
                }

                OnPropertyChanged(nameof(Person_Photo));
            }
        }

        /// <summary>
        /// Computed on each read. A null photo gives the bundled placeholder file; otherwise it
        /// gives a stream source whose factory wraps the current byte array in a fresh MemoryStream
        /// every time the image loader calls it.
        /// </summary>
        public ImageSource PhotoSource
        {
            get
            {
                if (_Person_Photo == null)
                {
                    return ImageSource.FromFile("nophoto.png");
                }
                return ImageSource.FromStream(() =>
                {
                    MemoryStream stream = new MemoryStream(_Person_Photo);
                    return stream;
                }) as StreamImageSource;
            }
        }

        string _Person_IdNumber;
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

        string _FullName;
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

        string _CustomerStatus;
        public string CustomerStatus
        {
            get
            {
                return _CustomerStatus;
            }
            set
            {
                _CustomerStatus = value;
                OnPropertyChanged(nameof(CustomerStatus));
            }
        }

        string _EnrollmentDate;
        public string EnrollmentDate
        {
            get
            {
                return _EnrollmentDate;
            }
            set
            {
                _EnrollmentDate = value;
                OnPropertyChanged(nameof(EnrollmentDate));
            }
        }

        string _RegionName;
        public string RegionName
        {
            get
            {
                return _RegionName;
            }
            set
            {
                _RegionName = value;
                OnPropertyChanged(nameof(RegionName));
            }
        }

        string _DateOfBirth;
        public string DateOfBirth
        {
            get
            {
                return _DateOfBirth;
            }
            set
            {
                _DateOfBirth = value;
                OnPropertyChanged(nameof(DateOfBirth));
            }
        }

        string _CompanyName;
        public string CompanyName
        {
            get
            {
                return _CompanyName;
            }
            set
            {
                _CompanyName = value;
                OnPropertyChanged(nameof(CompanyName));
            }
        }

        string _PreferredName;
        public string PreferredName
        {
            get
            {
                return _PreferredName;
            }
            set
            {
                _PreferredName = value;
                OnPropertyChanged(nameof(PreferredName));
            }
        }

        string _VirtualID;
        public string VirtualID
        {
            get
            {
                return _VirtualID;
            }
            set
            {
                _VirtualID = value;
                OnPropertyChanged(nameof(VirtualID));
            }
        }

        public async Task LoadCustomerProfile()
        {
            // Returns at once if a load is already running. The finally block below clears the
            // flag after success, failure and the early return alike.
            if (IsBusy) return;
            IsBusy = true;
            PersonInformationAppResponse response = null;
            try
            {
                // The loading dialog covers only the analytics event and the API call. It is
                // disposed before the response is applied or any message is shown.
                using (Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando Informacion perfil cliente", new System.Collections.Generic.Dictionary<string, string> { { "Method", "ProfileViewModel.LoadCustomerProfile()" } });
                    response = await _ApiDataService.GetCustomerPersonInfo(new Models.Request.BaseRequest());
                }
                // On a successful session tag the fields are copied and the method returns;
                // otherwise the session tag goes to ShowMessageAsync. Any exception, including one
                // from reading a null response, goes to the catch and is only logged.
                if (response.SessionTag.IsSuccessFull)
                {
                    Person_Photo = response.Data.Person_Photo;
                    FullName = response.Data.FullName;
                    Person_IdNumber = response.Data.Person_IdNumber;
                    // Dates are formatted day/month/year with a two-digit day and month, so 5
                    // March 1990 becomes "05/03/1990".
                    DateOfBirth = response.Data.Person_DateofBirth.ToString("dd/MM/yyyy");
                    // Null, empty or whitespace-only preferred names are replaced with a fixed
                    // placeholder text.
                    PreferredName = string.IsNullOrWhiteSpace(response.Data.Person_PreferredName) ? "[Sin Definir]" : response.Data.Person_PreferredName;
                    CustomerStatus = response.CustomerStatusName;
                    EnrollmentDate = response.EnrollmenDate.ToString("dd/MM/yyyy");
                    RegionName = response.RegionName;
                    CompanyName = response.CompanyName;
                    VirtualID = response.VirtualID;
                    return;
                }
                await ShowMessageAsync(response?.SessionTag);
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new System.Collections.Generic.Dictionary<string, string> { { "Method", "ProfileViewModel.LoadCustomerProfile()" } });
            }
            finally
            {
                IsBusy = false;
            }
        }

    }
}
