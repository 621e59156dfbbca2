/*
 * Lets the user pick a month and year, fetch that account statement from the API service, and then
 * either page through it as images or save it as a PDF and open it with the platform file
 * launcher. The constructor fills the pickers with months 1 to 12 and with the current and
 * previous year, and preselects the current month and year. ViewCommand and DownloadCommand both
 * run LoadCustomerStatement, which uses IsBusy to drop a call made while a load is running. An
 * image load replaces _StatementImages and resets CurrentPage. PreviousPage and NextPage then move
 * CurrentPage within that list's bounds, updating StatementPage and the "n/total" text together.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Acr.UserDialogs;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Models.Base;
using ebank.Services;
using ebank.DataBase;
using Xamarin.Essentials;
using ebank.Helpers;
using Rg.Plugins.Popup.Services;

namespace ebank.ViewModels
{
    public class CustomerStatementViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;
        private string _CurrentPageText;
        private DefaultItem _Month;
        private ObservableCollection<DefaultItem> _MonthList;
        /// <summary>
        /// Holds the pages of the last image statement loaded. It is replaced as a whole on each
        /// successful image load, and the paging methods read it by the CurrentPage index.
        /// </summary>
        private List<StatementImage> _StatementImages;
        private StatementImage _StatementPage;
        private DefaultItem _Year;
        private ObservableCollection<DefaultItem> _YearList;

        #region Constructor
        public CustomerStatementViewModel(INavService navService, IApiDataService apiDataService,
            IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService,
            AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;

            // CurrentPage starts at 0 while no images exist, which is why the page text below
            // starts as "0/0" until a load succeeds.
            CurrentPage = 0;

            _MonthList = new ObservableCollection<DefaultItem>();
            _YearList = new ObservableCollection<DefaultItem>();
            _StatementImages = new List<StatementImage>();

            // Months are numbered 1 to 12, the same range as DateTime.Month, so the month lookup
            // further down finds a match.
            for (int ar = 1; ar < 13; ar++)
            {
                MonthList.Add(new DefaultItem
                {
                    Value = ar,
                });
            }

            // Only two years are offered: the current year first, then the year before it.
            YearList.Add(new DefaultItem()
            {
                Value = DateTime.Now.Year
            });
            YearList.Add(new DefaultItem()
            {
                Value = DateTime.Now.Year - 1
            });

            // Both lists built above contain the current month and year values, so the pickers
            // open with the current period already selected.
            Month = MonthList
                .Where(x => x.Value == DateTime.Now.Month)
                .FirstOrDefault();

            Year = YearList
                .Where(x => x.Value == DateTime.Now.Year)
                .FirstOrDefault();

            ViewCommand = new Command(async () => await ViewCustomerStatement());
            PreviousPage = new Command(async () => await PreviousPageAsync());
            NextPage = new Command(async () => await NextPageAsync());

            CurrentPageText = "0/0";

            // Closes every open popup page, with animation, when the command is executed.
            AnimationHasFinishedCommand = new Command(async () =>
                await PopupNavigation.Instance.PopAllAsync(true));
        }
        #endregion Constructor

        #region Observable Definition
        public ObservableCollection<DefaultItem> YearList
        {
            get
            {
                return _YearList;
            }
            set
            {
                _YearList = value;
                OnPropertyChanged(nameof(YearList));
            }
        }
        public ObservableCollection<DefaultItem> MonthList
        {
            get
            {
                return _MonthList;
            }
            set
            {
                _MonthList = value;
                OnPropertyChanged(nameof(MonthList));
            }
        }

        public DefaultItem Year
        {
            get
            {
                return _Year;
            }
            set
            {
                _Year = value;
                OnPropertyChanged(nameof(Year));
            }
        }

        public DefaultItem Month
        {
            get
            {
                return _Month;
            }
            set
            {
                _Month = value;
                OnPropertyChanged(nameof(Month));
            }
        }

        public string CurrentPageText
        {
            get
            {
                return _CurrentPageText;
            }
            set
            {
                _CurrentPageText = value;
                OnPropertyChanged(nameof(CurrentPageText));
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification. The view sees page changes through
        /// StatementPage and CurrentPageText, which the paging methods set right after changing
        /// this value.
        /// </summary>
        public int CurrentPage { get; set; }

        public StatementImage StatementPage
        {
            get
            {
                return _StatementPage;
            }
            set
            {
                _StatementPage = value;
                OnPropertyChanged(nameof(StatementPage));
            }
        }

        /// <summary>
        /// Builds a new Command each time the getter is read. The command passes the tapped view
        /// along, so the PDF open request can be positioned from that view's screen bounds.
        /// </summary>
        public Command<View> DownloadCommand
        {
            get
            {
                return new Command<View>(async (e) => await LoadCustomerStatement("PDF", e));
            }
        }

        public Command ViewCommand { get; set; }

        public Command PreviousPage { get; set; }

        public Command NextPage { get; set; }
        #endregion Observable Definition

        #region Privates
        /// <summary>
        /// Moves forward one page and clamps at the last index. With 3 pages at index 2, it stays
        /// at 2 and shows "3/3". An empty list returns early, so the indexing below cannot go out
        /// of range.
        /// </summary>
        private async Task NextPageAsync()
        {
            if (_StatementImages.Count == 0)
            {
                return;
            }

            CurrentPage++;
            if (CurrentPage > _StatementImages.Count - 1)
            {
                CurrentPage = _StatementImages.Count - 1;
            }

            StatementPage = _StatementImages[CurrentPage];
            CurrentPageText = $"{CurrentPage + 1}/{_StatementImages.Count}";
        }

        /// <summary>
        /// Moves back one page and clamps at 0. With 3 pages at index 0, it stays at 0 and shows
        /// "1/3".
        /// </summary>
        private async Task PreviousPageAsync()
        {
            if (_StatementImages.Count == 0)
            {
                return;
            }

            CurrentPage--;
            if (CurrentPage < 0)
            {
                CurrentPage = 0;
            }

            StatementPage = _StatementImages[CurrentPage];
            CurrentPageText = $"{CurrentPage + 1}/{_StatementImages.Count}";
        }

        private async Task ViewCustomerStatement()
        {
            await LoadCustomerStatement();
        }

        /// <summary>
        /// The default "IMG" requests the statement as image pages; any other value requests the
        /// PDF. The element argument is read only on the PDF path, to place the file viewer.
        /// </summary>
        private async Task LoadCustomerStatement(string pvcType = "IMG", View element = null)
        {
            // A call made while another load is running returns immediately, so repeated taps do
            // not start parallel requests.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // Stays null if the request throws. The check after the finally block then skips all
            // result handling, so the error is only sent to analytics.
            CustomerStatementAppResponse customerStatementAppResponse = null;
            try
            {
                using (Dialogs.Loading($"Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando Estando de Cuenta", new Dictionary<string, string>
                    {
                        { "Method", "CustomerStatementViewModel.LoadCustomerStatement()" }
                    });

                    // Reads the backing fields of the two picker selections, both of which the
                    // constructor sets.
                    CustomerStatementAppRequest csar = new CustomerStatementAppRequest
                    {
                        Year = _Year.Value,
                        Month = _Month.Value
                    };
                    if (pvcType == "IMG")
                    {
                        customerStatementAppResponse = await _ApiDataService.GetCustomerStatement(csar);
                    }
                    else
                    {
                        customerStatementAppResponse = await _ApiDataService.GetCustomerPDFStatement(csar);
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", "CustomerStatementViewModel.LoadCustomerStatement()" }
                });
            }
            finally
            {
                IsBusy = false;
            }

            if (customerStatementAppResponse == null)
            {
                return;
            }

            if (customerStatementAppResponse.SessionTag.IsSuccessFull)
            {
                if (pvcType == "IMG")
                {
                    // Replaces the previous pages and goes back to the first page, so the paging
                    // commands only see the new statement.
                    _StatementImages = new List<StatementImage>();
                    CurrentPage = 0;
                    foreach (var cs in customerStatementAppResponse.ReportFile)
                    {
                        _StatementImages.Add(new StatementImage()
                        {
                            BinaryImage = cs
                        });
                    }
                    // ElementAtOrDefault and Math.Min keep an empty ReportFile from throwing. With
                    // zero pages, StatementPage becomes null and the text reads "0/0"; with three
                    // pages, it reads "1/3".
                    StatementPage = _StatementImages.ElementAtOrDefault(CurrentPage);
                    CurrentPageText = $"{Math.Min(CurrentPage + 1, _StatementImages.Count)}/{_StatementImages.Count}";
                }
                else
                {
                    // The name is the year followed by the month padded to two digits, so month 4
                    // becomes "04". Downloading the same period again overwrites the same cache
                    // file.
                    string fileName = $"{Year.Value}{Month.Value.ToString().PadLeft(2, '0')}.pdf";
                    string localFilename = Path.Combine(FileSystem.CacheDirectory, fileName);

                    // Only the first byte array in ReportFile is written, and it becomes the whole
                    // PDF file.
                    await File.WriteAllBytesAsync(localFilename, customerStatementAppResponse.ReportFile[0]);

                    // Takes the tapped view's absolute bounds, shifts them down 40 units, and
                    // passes them as PresentationSourceBounds so the launcher can anchor its
                    // presentation near that view.
                    var res = ViewHelpers.ToSystemRectangle(ViewHelpers.GetAbsoluteBounds(element));
                    res.Y = res.Y + 40;

                    await Launcher.OpenAsync(new OpenFileRequest
                    {
                        File = new ReadOnlyFile(localFilename),
                        PresentationSourceBounds = res
                    });
                }
            }
            else
            {
                // An unsuccessful session tag is shown to the user through the base class message
                // helper.
                await ShowMessageAsync(customerStatementAppResponse?.SessionTag, false);
            }
        }
        #endregion Privates

        #region BaseViewModel Overrides
        /// <summary>
        /// Does nothing when the page opens. The pickers are prepared in the constructor, and no
        /// statement loads until ViewCommand or DownloadCommand runs.
        /// </summary>
        public override async Task Init()
        {
        }
        #endregion BaseViewModel Overrides
    }
}
