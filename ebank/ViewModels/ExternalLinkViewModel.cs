/*
 * Shows a server-provided list of external links with images and opens the one the user selects.
 * Each Init logs a page event and calls LoadExternalLinkAsync, which clears LinkList, fetches the
 * links and rewrites each link's Url to point at its image on the API server. Selecting a link
 * opens its ExternalLink_Link through the platform launcher.
 */
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    /// <summary>
    /// Definición de Enlaces Externos
    /// </summary>
    public class ExternalLinkViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;

        #region Propiedades
        /// <summary>
        /// Comandos
        /// </summary>
        public Command SelectEventCommand { get; }

        /// <summary>
        /// Tipo de Enlace Externo
        /// </summary>
        private ExternalLink _SelectedLinkType;
        public ExternalLink SelectedLinkType
        {
            get => _SelectedLinkType;
            set
            {
                _SelectedLinkType = value;
                OnPropertyChanged(nameof(SelectedLinkType));
            }
        }

        /// <summary>
        /// Lista de los Tipos de Enlaces
        /// </summary>
        private ObservableCollection<ExternalLink> _LinkList;
        public ObservableCollection<ExternalLink> LinkList
        {
            get => _LinkList;
            set
            {
                _LinkList = value;
                OnPropertyChanged(nameof(LinkList));
            }
        }
        #endregion

        /// <summary>
        /// LinkList starts empty so the view has a collection before the first load.
        /// </summary>
        public ExternalLinkViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            LinkList = new ObservableCollection<ExternalLink>();
            SelectEventCommand = new Command<ExternalLink>(async (model) => await ExecuteSelectEventCommand(model));
        }
        #region Load

        /// <summary>
        /// Enlaces Externos
        /// </summary>
        private async Task LoadExternalLinkAsync()
        {
            // A load requested while another is running is ignored.
            if (IsBusy)
                return;
            IsBusy = true;

            Models.Response.ExternalLinkResponse mResponse = null;
            // Cleared before the request, so any failure leaves an empty list.
            LinkList.Clear();
            // This new object is used only to supply AppVersionID for the image URLs below.
            Models.Base.BaseCallInfo SessionTag = new Models.Base.BaseCallInfo();
            try
            {
                using (Dialogs.Loading("Cargando...", null, null, true, null))
                {
                    AnalyticsService.TrackEvent("Cargando Links Externos", new Dictionary<string, string>
                    {
                        { "Method", "ExternalLinkViewModel.LoadExternalLinkAsync()" },
                    });
                    var Request = new ExternalLinkRequest();
                    mResponse = await _ApiDataService.GetExternalLinks(Request);
                }
                // A null response makes this access throw, and the catch below only logs it.
                if (mResponse.SessionTag.IsSuccessFull)
                {
                    // A successful response with no links or a null list shows a "no links found"
                    // alert instead.
                    if (mResponse?.DataExternalLinks?.Count > 0)
                    {
                        foreach (var link in mResponse.DataExternalLinks)
                        {
                            // Url is overwritten with the image address: base URI plus
                            // "api/ExternalLinks/GetExternalLinkImage", then "/", AppVersionID,
                            // "/" and the link id, so link 7 ends in ".../{AppVersionID}/7".
                            Uri ServerUri = new Uri(_ApiDataService.BaseUri, $"api/ExternalLinks/GetExternalLinkImage");
                            link.Url = ServerUri.ToString() + $"/{SessionTag.AppVersionID}/{link.EBANK_ExternalLink_Id}";
                            LinkList.Add(link);
                        }
                    }
                    else
                    {
                        await Dialogs.AlertAsync("No se han encontrado enlaces registrados.");
                    }
                }
                else
                {
                    await ShowMessageAsync(mResponse?.SessionTag, false);
                }

            }
            catch (System.Exception ex)
            {
                // Exceptions are only tracked, and the user gets no message; disposing the using
                // block has already closed the loading dialog.
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", "ExternalLinkViewModel.LoadExternalLinkAsync()" },
                });
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
        /// <summary>
        /// Logs a page-entry event and reloads the links on every call.
        /// </summary>
        public override async Task Init()
        {
            AnalyticsService.TrackEvent("Entry Detail Page", new Dictionary<string, string>
                    {
                        { "Title", "Definición de Enlaces Externos" },
                    });
            await LoadExternalLinkAsync();

        }

        private async Task ExecuteSelectEventCommand(ExternalLink model)
        {
            try
            {
                // A null or malformed link makes the Uri constructor throw; the error is only
                // tracked, and nothing opens.
                await Launcher.OpenAsync(new Uri(model.ExternalLink_Link));
            }
            catch (System.Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", "ExternalLinkViewModel.LoadExternalLinkAsync()" },
                });
            }
        }
    }
}
