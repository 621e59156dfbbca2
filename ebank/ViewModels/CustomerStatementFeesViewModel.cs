/*
 * Shows a customer's fee statement as a series of page images, with previous and next paging, for
 * a chosen fee status. Init loads the statuses first and selects the first one, then loads the
 * statement for it. Both loads return early while IsBusy is set, so they must run one after the
 * other. ViewCommand reloads the statement for whichever status is currently selected. CurrentPage
 * indexes _StatementImages, and CurrentPageText shows the 1-based "page/total" to the user.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class CustomerStatementFeesViewModel : BaseViewModel
    {
        #region Fields
        private readonly IApiDataService _ApiDataService;

        private string _CurrentPageText;
        /// <summary>
        /// Zero-based index into _StatementImages. Its setter raises no change notification, so
        /// only StatementPage and CurrentPageText update the view.
        /// </summary>
        private int _CurrentPage;
        private CustomerFeeStatusType _CustomerFeeStatusType;
        private ObservableCollection<CustomerFeeStatusType> _CustomerFeeStatus;

        private List<StatementImage> _StatementImages;
        private StatementImage _StatementPage;
        #endregion

        #region Constructor
        public CustomerStatementFeesViewModel(
            INavService navService,
            IApiDataService apiDataService,
                            IAnalyticsService analyticsService,
            IUserDialogs dialogs,
            IPathService dbPathService,
            AppData data)
            : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;

            this.CurrentPage = 0;

            _StatementImages = new List<StatementImage>();

            ViewCommand = new Command(async () =>
            {
                // Sends the currently selected CustomerFeeStatusType, so picking a status and then
                // viewing reloads the pages for it.
                await ViewCustomerStatement();
            });

            PreviousPage = new Command(async () =>
            {
                await PreviousPageAsync();
            });

            NextPage = new Command(async () =>
            {
                await NextPageAsync();
            });

            // Shows "0/0" until a statement has loaded.
            this.CurrentPageText = $"0/0";

            // Dismisses every open popup page when invoked.
            AnimationHasFinishedCommand = new Command(async () =>
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
            });
        }
        #endregion

        #region Properties
        public ObservableCollection<CustomerFeeStatusType> CustomerFeeStatus
        {
            get =>
                _CustomerFeeStatus;

            set
            {
                _CustomerFeeStatus = value;
                OnPropertyChanged("CustomerFeeStatus");
            }
        }

        public CustomerFeeStatusType CustomerFeeStatusType
        {
            get =>
                _CustomerFeeStatusType;

            set
            {
                _CustomerFeeStatusType = value;
                OnPropertyChanged("CustomerFeeStatusType");
            }
        }

        public string CurrentPageText
        {
            get =>
                _CurrentPageText;

            set
            {
                _CurrentPageText = value;
                OnPropertyChanged("CurrentPageText");
            }
        }

        public int CurrentPage
        {
            get =>
                _CurrentPage;

            set =>
                _CurrentPage = value;
        }

        public StatementImage StatementPage
        {
            get =>
                _StatementPage;

            set
            {
                _StatementPage = value;
                OnPropertyChanged("StatementPage");
            }
        }

        public Command ViewCommand
        {
            get;
            set;
        }

        public Command PreviousPage
        {
            get;
            set;
        }

        public Command NextPage
        {
            get;
            set;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Moves forward one page and clamps at the last one. With 3 pages at index 2 it stays at 2
        /// and shows "3/3". The empty check keeps the index from dropping to -1.
        /// </summary>
        private async Task NextPageAsync()
        {
            if (_StatementImages.Count == 0)
                return;

            CurrentPage = CurrentPage + 1;

            if (CurrentPage > _StatementImages.Count - 1)
            {
                CurrentPage = _StatementImages.Count - 1;
            }

            StatementPage = _StatementImages[CurrentPage];

            CurrentPageText = string.Format("{0}/{1}", CurrentPage + 1, _StatementImages.Count);
        }

        /// <summary>
        /// Moves back one page and clamps at 0, so on the first page it keeps "1/n".
        /// </summary>
        private async Task PreviousPageAsync()
        {
            if (_StatementImages.Count == 0)
                return;

            CurrentPage = CurrentPage - 1;

            if (CurrentPage < 0)
            {
                CurrentPage = 0;
            }

            StatementPage = _StatementImages[CurrentPage];

            CurrentPageText = string.Format("{0}/{1}", CurrentPage + 1, _StatementImages.Count);
        }

        private async Task ViewCustomerStatement()
        {
            await LoadCustomerStatement();
        }
        #endregion

        #region Override BaseViewModel
        /// <summary>
        /// Order matters: LoadStatus sets CustomerFeeStatusType, which LoadCustomerStatement then
        /// sends. Each call awaits and releases IsBusy before the next starts, so the second is not
        /// skipped.
        /// </summary>
        public override async Task Init()
        {
            await LoadStatus();
            await LoadCustomerStatement();
        }
        #endregion

        /// <summary>
        /// Fetches the fee status options and makes the first one the default. If the list is
        /// empty, nothing is selected and the statement request sends id 0.
        /// </summary>
        private async Task LoadStatus()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            FeeManagementAppResponse response = null;
            try
            {
                AnalyticsService.TrackEvent("Cargando Estados", new Dictionary<string, string>()
                {
                            { "Method", "CustomerStatementFeesViewModel.LoadStatus()" }
                });



                FeeManagementAppRequest request = new FeeManagementAppRequest
                {
                    Action = FeeManagementAction.GetStatus
                };

                response = await _ApiDataService.FeeManagement(request);
            }
            catch (Exception e)
            {
                AnalyticsService.TrackError(e, new Dictionary<string, string>()
                {
                            { "Method", "CustomerStatementFeesViewModel.LoadStatus()" }
                });
            }
            finally
            {
                IsBusy = false;
            }

            if (response?.SessionTag?.IsSuccessFull == true)
            {
                if (response.CustomerFeeStatusTypeList?.Count() > 0)
                {
                    this.CustomerFeeStatus = new ObservableCollection<CustomerFeeStatusType>(response.CustomerFeeStatusTypeList);
                    this.CustomerFeeStatusType = this.CustomerFeeStatus[0];
                }
            }
            else
            {
                await ShowMessageAsync(response?.SessionTag);
            }
        }

        private async Task LoadCustomerStatement()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            FeeManagementAppResponse response = null;




            try
            {
                using (var Loading = Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando Estado de Cuenta Cuotas", new Dictionary<string, string>()
                    {
                        { "Method", "CustomerStatementFeesViewModel.LoadCustomerStatementFee()" }
                    });

                    FeeManagementAppRequest request = new FeeManagementAppRequest
                    {
                        Action = FeeManagementAction.GetCustomerStatement,
                        MFEE_CustomerFeeStatusType_Id = this.CustomerFeeStatusType?.MFEE_CustomerFeeStatusType_Id ?? 0
                    };

                    response = await _ApiDataService.FeeManagement(request);
                }
            }
            catch (Exception e)
            {
                AnalyticsService.TrackError(e, new Dictionary<string, string>()
                {
                    { "Method", "CustomerStatementViewModel.LoadCustomerStatementFee()" }
                });
            }
            finally
            {
                IsBusy = false;
            }

            // Runs after the request whether it succeeded or not.
            await ShowLottie("pinch-zoom-gesture.json", Lottie.Forms.RepeatMode.Repeat);

            if (response?.SessionTag?.IsSuccessFull == true)
            {
                // Pages are replaced rather than appended, and the view returns to the first page.
                _StatementImages = new List<StatementImage>();

                this.CurrentPage = 0;

                foreach (var item in response.Report)
                {
                    _StatementImages.Add(new StatementImage()
                    {
                        BinaryImage = item
                    });
                }

                // ElementAtOrDefault gives null when there are no pages. Math.Min keeps the text
                // at "0/0" instead of "1/0"; with 4 pages it shows "1/4".
                StatementPage = _StatementImages.ElementAtOrDefault(CurrentPage);
                CurrentPageText = string.Format("{0}/{1}", Math.Min(CurrentPage + 1, _StatementImages.Count), _StatementImages.Count);
            }
            else
            {
                // On failure, the previous pages and position stay as they were.
                await ShowMessageAsync(response?.SessionTag);
            }
        }
    }
}
