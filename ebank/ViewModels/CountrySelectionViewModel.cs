/*
 * Modal country picker that filters as the user types and hands the tapped country back to the
 * profile screen. Init receives the full list, which is both shown and kept in _OriginalList for
 * filtering. The constructor wires the three commands to private async methods. A tapped country
 * is sent over MessagingCenter as "CountrySelection", with the previous modal ProfileViewModel as
 * sender, and the modal then closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Services;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class CountrySelectionViewModel : BaseViewModel<List<CountryItem>>
    {
        #region Fields
        private readonly IApiDataService _ApiDataService;

        private ObservableCollection<CountryItem> _Countries;
        private List<CountryItem> _OriginalList;
        #endregion Fields

        #region Constructor
        public CountrySelectionViewModel(
            INavService navService,
            IApiDataService apiDataService,
                            IAnalyticsService analyticsService,
            IUserDialogs dialogs,
            IPathService dbPathService,
            AppData data)
            : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;

            _Countries = new ObservableCollection<CountryItem>();

            CountryTapCommand = new Command<CountryItem>(
                async (obj) =>
                {
                    await CountryTapCommandAsync(obj);
                });

            CountrySearchCommand = new Command<string>(
                async (filter) =>
                {
                    await CountrySearchCommandAsync(filter);
                });

            CancelCommand = new Command(
                async () =>
                {
                    await CancelCommandAsync();
                });
        }
        #endregion Constructor

        #region Properties
        public Command CountrySearchCommand { get; set; }

        public ObservableCollection<CountryItem> Countries
        {
            get =>
                _Countries;

            set
            {
                _Countries = value;
                OnPropertyChanged("Countries");
            }
        }

        public Command CountryTapCommand { get; set; }
        public Command CancelCommand { get; set; }
        #endregion Properties

        #region Methods
        private async Task CancelCommandAsync()
        {
            await NavService.GoBackModal();
        }

        /// <summary>
        /// A null filter is treated as empty, which matches every country and restores the full
        /// list. Contains is ordinal and case-sensitive, so "ar" does not match "Argentina". Both
        /// code and name are checked. When nothing matches, an empty list is shown. Init must run
        /// first so that _OriginalList is set.
        /// </summary>
        private async Task CountrySearchCommandAsync(string filter)
        {
            filter = filter ?? string.Empty;
            var countries = _OriginalList.Where(x => x.Country_Code.Contains(filter) || x.Country_Name.Contains(filter));
            this.Countries = 
                new ObservableCollection<CountryItem>(countries);
        }

        private async Task CountryTapCommandAsync(CountryItem obj)
        {
            // Subscribers must listen for sender type ProfileViewModel and the message
            // "CountrySelection". The message is sent before the modal closes.
            MessagingCenter.Send<ProfileViewModel, CountryItem>(NavService.GetPreviousViewModelModal<ProfileViewModel>(false), "CountrySelection", obj);

            await NavService.GoBackModal();
        }
        #endregion Methods

        #region BaseViewModel
        public override async Task Init()
        {
        }

        /// <summary>
        /// The same list instance is shown and kept as the filter source.
        /// </summary>
        public override async Task Init(List<CountryItem> parameter)
        {
            this.Countries = new ObservableCollection<CountryItem>(parameter);
            _OriginalList = parameter;
        }
        #endregion BaseViewModel
    }
}
