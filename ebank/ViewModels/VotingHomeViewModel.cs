/*
 * Lists the active election processes and, when the user taps one, fetches that process's ballot
 * positions and opens the voting screen with them. Init loads the definitions through the voting
 * API. The tap command calls LoadVotingData, which sends a positions request for the tapped
 * definition and returns the response only when the call succeeded and its session tag reports
 * success. Both loads share the base IsBusy flag, so a load started while another is running
 * returns at once without sending a request.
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
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class VotingHomeViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;

        /// <summary>
        /// Starts as an empty collection so bindings have a list before Init runs.
        /// LoadActiveVotings later assigns a new instance through the property setter, which raises
        /// the change notification that this field assignment does not.
        /// </summary>
        private ObservableCollection<ElectionProcessDefinition> _Definitions;
        public ObservableCollection<ElectionProcessDefinition> Definitions
        {
            get => _Definitions;
            set { _Definitions = value; OnPropertyChanged(nameof(Definitions)); }
        }

        public Command VotingTapCommand { get; set; }

        public VotingHomeViewModel(INavService navService
            , IApiDataService apiDataService
            , IAnalyticsService analyticsService
            , IUserDialogs dialogs
            , IPathService dbPathService
            , AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;

            _Definitions = new ObservableCollection<ElectionProcessDefinition>();

            // The command parameter is the tapped definition, and its id selects which ballot is
            // requested.
            VotingTapCommand = new Command<ElectionProcessDefinition>(async (obj) => await VotingToTakeCommandAction(obj));
        }

        private async Task VotingToTakeCommandAction(ElectionProcessDefinition obj)
        {
            VotingAppResponse vloData = await LoadVotingData(obj);
            if (vloData != null)
            {
                // Attaching the tapped definition lets the process screen read its description and
                // id from the same response object.
                vloData.Definition = obj;
                await NavService.NavigateTo<VotingProcessViewModel, VotingAppResponse>(vloData);
            }
        }

        /// <summary>
        /// Returns null in three cases: another load is already running, the request throws (the
        /// error is only tracked), or the server answers with an unsuccessful session tag, in which
        /// case its message is shown first. The caller treats null as staying on this screen.
        /// </summary>
        private async Task<VotingAppResponse> LoadVotingData(ElectionProcessDefinition obj)
        {
            if (IsBusy)
                return null;

            IsBusy = true;

            VotingAppResponse vloResult = null;

            try
            {
                using (Dialogs.Loading("Preparando Votación..."))
                {
                    AnalyticsService.TrackEvent("Obteniendo Datos de Votación", new Dictionary<string, string> { { "Method", "ViewModel.LoadVotingData()" } });
                    VotingAppRequest vloRequest = new VotingAppRequest(VotingAction.GetVotingPositions);
                    vloRequest.EVOTE_ElectionProcessDefinition_Id = obj.EVOTE_ElectionProcessDefinition_Id;
                    vloResult = await _ApiDataService.Voting(vloRequest);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadVotingData()" } });
            }
            finally 
            {
                // Cleared in finally so an exception cannot leave the screen marked busy. Any
                // error message below is shown after the flag is already cleared.
                IsBusy = false;
            }

            if (vloResult != null && !vloResult.SessionTag.IsSuccessFull)
            {
                await ShowMessageAsync(vloResult?.SessionTag, false);
                vloResult = null;
            }

            return vloResult;
        }

        public override async Task Init()
        {
            await LoadActiveVotings();
        }

        private async Task LoadActiveVotings()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            VotingAppResponse vloResult = null;

            try
            {
                Data = null;
                AnalyticsService.TrackEvent("Obteniendo votaciones activas", new Dictionary<string, string> { { "Method", "ViewModel.LoadActiveVotings()" } });
                VotingAppRequest request = new VotingAppRequest(VotingAction.GetDefinitions);
                vloResult = await _ApiDataService.Voting(request);
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadActiveVotings()" } });
            }
            finally
            {
                IsBusy = false;
            }

            // A null result means the request threw or the screen was already busy. In either case
            // Definitions keeps its previous contents.
            if (vloResult == null)
                return;

            if (!vloResult.SessionTag.IsSuccessFull)
            {
                await ShowMessageAsync(vloResult?.SessionTag, false);
            }
            else
            {
                // The setter replaces the whole collection, so the list view rebinds to the new
                // definitions.
                Definitions = new ObservableCollection<ElectionProcessDefinition>(vloResult.Definitions);
            }
        }
    }
}
