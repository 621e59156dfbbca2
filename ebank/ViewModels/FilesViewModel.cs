/*
 * Drives a document browser over one flat list of folders and documents that the server returns
 * once. The first screen calls the API and shows the items that have no parent id. Tapping a
 * folder pushes another instance of this view model with the same flat list and the tapped folder,
 * and that instance shows the folder's children ordered by UploadDocument_Order. Tapping a
 * document opens its detail URL in the system browser. Search filters the kept flat list, so each
 * level depends on Init having set _OriginalFoldersAndDocuments first.
 */
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class FilesViewModel : BaseViewModel<FilesDataNavigation>
    {
        private readonly IApiDataService _ApiDataService;
        public ICommand SelectedCategoryCommand
        {
            get
            {
                // Folders never reach the browser. The whole flat list travels with the navigation
                // so the next level can filter it without another API call.
                return new Command<UploadDocumentItem>(async (obj) => {
                    if (obj.IsFolder)
                    {
                        FilesDataNavigation vloData = new FilesDataNavigation
                        {
                            Items = _OriginalFoldersAndDocuments,
                            SelectedItem = obj
                        };

                        await NavService.NavigateTo<FilesViewModel, FilesDataNavigation>(vloData);
                        return;
                    }

                    //Abrir mediante el navesgador
                    BaseRequest vloRequest = new BaseRequest();
                    // The URL ends with the session's AppVersionID and the document id; with
                    // AppVersionID 3 and id 42 it ends in /api/Files/GetFileDetail/3/42.
                    string strParams = $"/{vloRequest.SessionTag.AppVersionID}/{obj.EBANK_UploadDocument_Id}";
                    // Uri combination replaces the last path segment of BaseUri unless BaseUri
                    // ends with a slash.
                    var url = new Uri(_ApiDataService.BaseUri, "api/Files/GetFileDetail");

                    var uri = url + strParams;
                    await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
                });
            }
        }

        public ICommand PerformSearch
        {
            get
            {
                return new Command<string>(async (obj) => {
                    try
                    {
                        // Inside a folder, only its direct children are searched. At the top level
                        // SelectedFolder is null, so every item at any depth can match. The title
                        // or the detail must contain the text, ignoring case.
                        var results = _OriginalFoldersAndDocuments.Where(x => SelectedFolder == null || x.EBANK_UploadDocument_ParentId == SelectedFolder.EBANK_UploadDocument_Id).Where(x => x.UploadDocument_Title.IndexOf(obj, StringComparison.InvariantCultureIgnoreCase) != -1 || x.UploadDocument_Detail.IndexOf(obj, StringComparison.InvariantCultureIgnoreCase) != -1);
                        // When nothing matches, the list is left as it was rather than emptied.
                        if (results != null && results.Count() > 0)
                        {
                            FoldersAndDocuments.Clear();
                            FoldersAndDocuments = new ObservableCollection<UploadDocumentItem>(results);
                        }
                    }
                    catch(Exception exc)
                    {
                        // A null search text, a null title or detail, or a list that was never
                        // loaded all end here as exceptions and are only tracked.
                        AnalyticsService.TrackError(exc, new Dictionary<string, string> { { "Method", "ViewModel.PerformSearch()" } });
                    }
                });
            }
        }

        public FilesViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _FoldersAndDocuments = new ObservableCollection<UploadDocumentItem>();
        }

        private ObservableCollection<UploadDocumentItem> _FoldersAndDocuments;
        public ObservableCollection<UploadDocumentItem> FoldersAndDocuments
        {
            get { return _FoldersAndDocuments; }
            set
            {
                _FoldersAndDocuments = value;
                OnPropertyChanged(nameof(FoldersAndDocuments));
            }
        }


        /// <summary>
        /// Flat list of every folder and document at all levels; each item points to its parent
        /// through EBANK_UploadDocument_ParentId.
        /// </summary>
        List<UploadDocumentItem> _OriginalFoldersAndDocuments;

        /// <summary>
        /// Returns null on every path, and callers rely only on its effect of setting the two
        /// lists. A call made while IsBusy is set does nothing.
        /// </summary>
        private async Task<List<UploadDocumentItem>> LoadFiles()
        {
            if (IsBusy)
                return null;

            IsBusy = true;
            FilesAppResponse response = null;
            BaseRequest vloRequest = null;

            try
            {
                using (var DialoLoad = Dialogs.Loading("Cargando Documentos..."))
                {
                    AnalyticsService.TrackEvent("Cargando Documentos", new Dictionary<string, string> { { "Method", "ViewModel.LoadFiles()" } });
                    vloRequest = new BaseRequest();
                    response = await _ApiDataService.GetFiles(vloRequest);
                }
            }
            catch (Exception exc)
            {
                AnalyticsService.TrackError(exc, new Dictionary<string, string> { { "Method", "ViewModel.LoadFiles()" } });
            }
            finally
            {
                IsBusy = false;
            }

            // A failed or thrown call leaves response null, so ShowMessageAsync then receives a
            // null tag.
            if (response != null && response.SessionTag.IsSuccessFull)
            {
                _OriginalFoldersAndDocuments = response.Documents;
                // The top level shows the items without a parent id, in the order the server sent
                // them.
                FoldersAndDocuments = new ObservableCollection<UploadDocumentItem>(response.Documents.Where(x => x.EBANK_UploadDocument_ParentId.HasValue == false));
            }
            else
            {
                await ShowMessageAsync(response?.SessionTag);
            }

            return null;
        }

        /// <summary>
        /// Does no loading; content appears only through the parameterised Init.
        /// </summary>
        public async override Task Init()
        {
        }

        public async override Task Init(FilesDataNavigation parameter)
        {
            // The parameter must not be null. A null SelectedItem marks the first screen and
            // triggers the API load.
            if (parameter.SelectedItem == null)
            {
                await LoadFiles();
            }
            else
            {
                if(parameter?.Items?.Count > 0)
                {
                    FoldersAndDocuments = new ObservableCollection<UploadDocumentItem>(parameter.Items.Where(x => x.EBANK_UploadDocument_ParentId == parameter.SelectedItem.EBANK_UploadDocument_Id).OrderBy(x => x.UploadDocument_Order));
                    _OriginalFoldersAndDocuments = parameter.Items;
                }
                
                SelectedFolder = parameter.SelectedItem;
            }
        }

        private UploadDocumentItem _SelectedFolder;

        public UploadDocumentItem SelectedFolder
        {
            get { return _SelectedFolder; }
            set
            {
                _SelectedFolder = value;
                OnPropertyChanged(nameof(SelectedFolder));
            }
        }
    }
}
