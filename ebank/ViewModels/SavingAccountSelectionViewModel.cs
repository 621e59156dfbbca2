/*
 * Lets the user pick one savings account from a list handed in through Init, narrow that list by
 * text search, and return the choice to whichever modal screen opened this one. Init stores the
 * incoming items twice: once as the bound SavingsAccount collection and once as _OriginalList,
 * which every search filters afresh. A tap sends the chosen item through MessagingCenter to the
 * earlier modal view model chosen by ProcessToReturn and then closes this modal. Cancel closes it
 * without sending anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Services;

namespace ebank.ViewModels
{
    public class SavingAccountSelectionViewModel : BaseViewModel<SavingSelectionTypeBase>
    {
        /// <summary>
        /// Assigned in the constructor but not used by any method shown here.
        /// </summary>
        readonly IApiDataService _ApiDataService;

        /// <summary>
        /// The full list from Init; search always filters this and never the displayed collection,
        /// so clearing the filter restores every item.
        /// </summary>
        private List<SavingsAccountItem> _OriginalList;

        private ObservableCollection<SavingsAccountItem> _SavingsAccount;
        public ObservableCollection<SavingsAccountItem> SavingsAccount
        {
            get => _SavingsAccount;
            set
            {
                _SavingsAccount = value;
                OnPropertyChanged(nameof(SavingsAccount));
            }
        }

        public Command TapCommand { get; set; }

        public Command SearchCommand { get; set; }

        public Command CancelCommand { get; set; }

        /// <summary>
        /// Selects which previous modal view model receives the tapped account; set from the
        /// request in Init.
        /// </summary>
        public SavingModalSelectionType ProcessToReturn { get; set; }

        public SavingAccountSelectionViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _SavingsAccount = new ObservableCollection<SavingsAccountItem>();
            TapCommand = new Command<SavingsAccountItem>(async (SavingsAccountItem obj) => await SavingsAccountsTabCommandAsync(obj));
            SearchCommand = new Command<string>(async (filter) => await SearchCommandAsync(filter));
            CancelCommand = new Command(async () => await CancelCommandAsync());
        }
        private async Task CancelCommandAsync()
        {
            await NavService.GoBackModal();
        }

        /// <summary>
        /// Relies on Init(request) having already set _OriginalList. A null filter becomes empty,
        /// and since every string contains the empty string, all accounts reappear. Matching is
        /// case-sensitive: "12" matches number "001234" but "ahorro" does not match "Ahorro". Name
        /// and type name may be null and then count as no match.
        /// </summary>
        private async Task SearchCommandAsync(string filter)
        {
            filter = filter ?? string.Empty;
            var query = _OriginalList.Where(x => 
            x.SavingsAccount_Number.Contains(filter) ||
            (x.SavingsAccount_Name?.Contains(filter) ?? false)||
            (x.SavingsAccountType_Name?.Contains(filter) ?? false));
            SavingsAccount = new ObservableCollection<SavingsAccountItem>(query);
        }

        /// <summary>
        /// The item goes out under the message key "SavingSelection" with the previous view model
        /// as sender, so subscribers must listen on that sender type and key. If ProcessToReturn
        /// matches no case, nothing is sent but the modal still closes.
        /// </summary>
        private async Task SavingsAccountsTabCommandAsync(SavingsAccountItem obj)
        {
            switch (ProcessToReturn)
            {
                case SavingModalSelectionType.Change:
                    MessagingCenter.Send(NavService.GetPreviousViewModelModal<ChangeSavingsAccountsViewModel>(true), "SavingSelection", obj);
                    break;
                case SavingModalSelectionType.Transfer:
                    MessagingCenter.Send(NavService.GetPreviousViewModelModal<TransferSavingsAccountsViewModel>(true), "SavingSelection", obj);
                    break;
                case SavingModalSelectionType.Withdrawal:
                    MessagingCenter.Send(NavService.GetPreviousViewModelModal<WithdrawalSavingsAccountsViewModel>(true), "SavingSelection", obj);
                    break;
                case SavingModalSelectionType.ServicePayment:
                    MessagingCenter.Send(NavService.GetPreviousViewModelModal<ServicePaymentViewModel>(false), "SavingSelection", obj);
                    break;
                case SavingModalSelectionType.ServiceFavoritePayment:
                    MessagingCenter.Send(NavService.GetPreviousViewModelModal<ServiceFavoritePaymentViewModel>(false), "SavingSelection", obj);
                    break;
                case SavingModalSelectionType.ServiceFavoriteMultiplePayment:
                    MessagingCenter.Send(NavService.GetPreviousViewModelModal<ServiceMultiplePaymentFavoritePaymentViewModel>(false), "SavingSelection", obj);
                    break;
            }
            await NavService.GoBackModal();
        }

        #region Init VM
        public async override Task Init()
        {
        }

        public async override Task Init(SavingSelectionTypeBase request)
        {
            // Displayed and original collections start with the same items, so a fresh screen
            // shows everything until a search runs.
            SavingsAccount = new ObservableCollection<SavingsAccountItem>(request.Items);
            _OriginalList = request.Items;
            ProcessToReturn = request.ProcessType;
        }
        #endregion
    }
}
