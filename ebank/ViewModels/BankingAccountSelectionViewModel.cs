/*
 * Drives a modal list of banking accounts: Init loads the list, a search narrows it, and tapping
 * an account sends it to the view model that opened the modal before the modal closes. The
 * unfiltered list is kept apart from the bound collection so every search starts from all
 * accounts. Which view model receives the choice depends on ProcessToReturn, taken from the
 * request.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Services;

namespace ebank.ViewModels
{
    public class BankingAccountSelectionViewModel : BaseViewModel<BankingAccountSelectionBase>
    {
        /// <summary>
        /// Full list from Init; searches filter it and never change it.
        /// </summary>
        private List<BankingAccountItem> _OriginalList;

        private ObservableCollection<BankingAccountItem> _BankingAccounts;
        public ObservableCollection<BankingAccountItem> BankingAccounts
        {
            get => _BankingAccounts;
            set
            {
                _BankingAccounts = value;
                OnPropertyChanged(nameof(BankingAccounts));
            }
        }

        /// <summary>
        /// Hides the base class's TapCommand, so a tap bound here selects an account rather than
        /// running the help walkthrough.
        /// </summary>
        public Command TapCommand { get; set; }

        public Command SearchCommand { get; set; }

        public Command CancelCommand { get; set; }

        public BankingAccountModalSelectionType ProcessToReturn { get; set; }

        public BankingAccountSelectionViewModel(INavService navService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _OriginalList = new List<BankingAccountItem>();
            _BankingAccounts = new ObservableCollection<BankingAccountItem>();
            TapCommand = new Command<BankingAccountItem>(async (BankingAccountItem obj) => await BankingAccountTapCommandAsync(obj));
            SearchCommand = new Command<string>(async (filter) => await SearchCommandAsync(filter));
            CancelCommand = new Command(async () => await CancelCommandAsync());
        }

        private async Task CancelCommandAsync()
        {
            await NavService.GoBackModal();
        }

        private async Task SearchCommandAsync(string filter)
        {
            // Case-insensitive by upper-casing both sides; a null display account counts as empty,
            // and a null or empty filter keeps every account. E.g. filter "cr12" matches "CR1234".
            var query = _OriginalList.Where(x =>
                string.IsNullOrEmpty(filter) ||
                (x.BankingAccount_CustomerDisplayAccount ?? string.Empty).ToUpper().Contains(filter.ToUpper()));
            // A new collection replaces the old one so the setter raises PropertyChanged and the
            // list redraws.
            BankingAccounts = new ObservableCollection<BankingAccountItem>(query);
        }

        private async Task BankingAccountTapCommandAsync(BankingAccountItem obj)
        {
            if (obj == null)
                return;

            // The choice goes out with the waiting view model as sender and the key
            // "BankingAccountSelection", so only subscribers on that instance get it. A
            // ProcessToReturn with no case sends nothing, yet the modal still closes.
            switch (ProcessToReturn)
            {
                case BankingAccountModalSelectionType.Withdrawal:
                    MessagingCenter.Send(NavService.GetPreviousViewModelModal<WithdrawalSavingsAccountsViewModel>(true), "BankingAccountSelection", obj);
                    break;
                case BankingAccountModalSelectionType.LoanaRequest:
                    MessagingCenter.Send(NavService.GetPreviousViewModelModal<LoanaApplicationRequestViewModel>(false), "BankingAccountSelection", obj);
                    break;
                case BankingAccountModalSelectionType.GiftCardRedeem:
                    MessagingCenter.Send(NavService.GetPreviousViewModelModal<RedeemGiftCardViewModel>(false), "BankingAccountSelection", obj);
                    break;
            }
            await NavService.GoBackModal();
        }

        #region Init VM
        public async override Task Init()
        {
        }

        public async override Task Init(BankingAccountSelectionBase request)
        {
            // A null Items becomes an empty list, so search and binding never meet null.
            _OriginalList = request.Items ?? new List<BankingAccountItem>();
            BankingAccounts = new ObservableCollection<BankingAccountItem>(_OriginalList);
            ProcessToReturn = request.ProcessType;
        }
        #endregion
    }
}
