/*
 * Shows the voter a summary of the selections and submits the ballot. Init(VotingAppResponse)
 * keeps the full Positions list for submission and builds PositionsElected for display: copies of
 * each position that hold only elected candidates. FinishProcessCommand asks for confirmation,
 * submits Positions with the definition id, and on success shows a message and runs the base
 * HomeCommand. Exit asks whether to restart and navigates back. Candidate profiles open in a popup
 * bound to this view model.
 */
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Exceptions;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using ebank.Views.CustomControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class VotingValidationViewModel : BaseViewModel<VotingAppResponse>
    {
        private readonly IApiDataService _ApiDataService;

        public ICommand ViewMoreInfoCommand => new Command(() => { return; });
        public ICommand ViewCandidateDetail { get; set; }
        public List<BallotPosition> Positions { get; set; }
        /// <summary>
        /// Display copies built by Init. Each holds only candidates with Elected set and copies the
        /// other position fields.
        /// </summary>
        public ObservableCollection<BallotPosition> PositionsElected { get; set; }

        public Command OnCloseInvoiceCommand { get; set; }
        public Command FinishProcessCommand { get; set; }
        public Command ExitTapCommand { get; set; }

        /// <summary>
        /// Height derived in Init as 100 per position, so 4 positions give 400.
        /// </summary>
        private double _HeighRequest;
        public double HeighRequest
        {
            get => _HeighRequest;
            set { _HeighRequest = value; OnPropertyChanged(nameof(HeighRequest)); }
        }

        public VotingValidationViewModel(INavService navService
            , IApiDataService apiDataService
            , IAnalyticsService analyticsService
            , IUserDialogs dialogs
            , IPathService dbPathService
            , AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;

            FinishProcessCommand = new Command(async () => await FinishProcessCommandAction());
            ExitTapCommand = new Command(async () => await ExitTapCommandAction());

            ViewCandidateDetail = new Command<int>(async (obj) => await ViewCandidateDetailAsync(obj));

            PositionsElected = new ObservableCollection<BallotPosition>();
            OnCloseInvoiceCommand = new Command(async () => await OnCloseInvoiceCommandAction());
        }

        private async Task OnCloseInvoiceCommandAction()
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
        }

        /// <summary>
        /// obj is the candidate id from the command parameter, paired with the stored definition
        /// id. Only a successful response opens the popup. A UserException shows its message, and
        /// other exceptions are only tracked.
        /// </summary>
        private async Task ViewCandidateDetailAsync(int obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                VotingAppRequest vloRequest = new VotingAppRequest(VotingAction.GetCandidateProfile);
                vloRequest.EVOTE_ElectionProcessCandidate_Id = obj;
                vloRequest.EVOTE_ElectionProcessDefinition_Id = EVOTE_ElectionProcessDefinition_Id;
                VotingAppResponse vloResult = await _ApiDataService.Voting(vloRequest);

                if(vloResult != null && vloResult.SessionTag.IsSuccessFull)
                {
                    PopupInvoicePage invoice = new PopupInvoicePage(vloResult.ElectionProcessCandidate_Profile);
                    // Binding the popup to this view model gives it OnCloseInvoiceCommand, which
                    // pops every open popup.
                    invoice.BindingContext = this;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(invoice);
                }

            }
            catch (UserException ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.ViewCandidateDetailAsync()" } });
                await Dialogs.AlertAsync(ex.Message);
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.ViewCandidateDetailAsync()" } });
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task ExitTapCommandAction()
        {
            if (!await Dialogs.ConfirmAsync(new ConfirmConfig() { CancelText = "No", Message = "Su votación no ha concluído... ¿Está seguro que desea iniciar de nuevo la votación?", OkText = "Sí" }))
            {
                // Declining keeps the user on the summary.
                IsBusy = false;
                return;
            }

            await NavService.GoBack();
        }

        public override async Task Init()
        {

        }

        /// <summary>
        /// Result handling after the request: an exception shows an alert and leaves vloResult
        /// null, so nothing further happens. An unsuccessful session tag shows the server's
        /// message. Success shows a confirmation, then runs HomeCommand.
        /// </summary>
        private async Task FinishProcessCommandAction()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            VotingAppResponse vloResult = null;

            try
            {
                if (!await Dialogs.ConfirmAsync(new ConfirmConfig() { CancelText = "Cancelar", Message = "¿Esta seguro que desea finalizar su votación?", OkText = "Confirmar" }))
                {
                    // Cancelling the confirmation ends here; finally clears the flag again.
                    IsBusy = false;
                    return;
                }

                AnalyticsService.TrackEvent("Procesando Votación", new Dictionary<string, string> { { "Method", "ViewModel.FinishProcessCommandAction()" } });

                // The loading overlay is disposed when the using block ends, before any result
                // dialog appears.
                using (Dialogs.Loading("Finalizando Votación...", null, null, true, MaskType.Gradient))
                {
                    VotingAppRequest request = new VotingAppRequest(VotingAction.ProcessVotingOperation);
                    // Sends the full Positions list, not PositionsElected, so the request carries
                    // every candidate, blank ones included, with its Elected flag.
                    request.CantidatesElected = Positions;
                    request.EVOTE_ElectionProcessDefinition_Id = EVOTE_ElectionProcessDefinition_Id;
                    vloResult = await _ApiDataService.Voting(request);
                }
            }
            catch (UserException ex)
            {
                await Dialogs.AlertAsync(ex.Message);
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.FinishProcessCommandAction()" } });
                await Dialogs.AlertAsync("No se pudo registrar su votación. Por favor intente de nuevo.");
            }
            finally
            {
                IsBusy = false;
            }

            // A null result here can only come from an exception, because a declined confirmation
            // has already returned.
            if (vloResult != null)
            {
                if (!vloResult.SessionTag.IsSuccessFull)
                {
                    await ShowMessageAsync(vloResult?.SessionTag, false);
                }
                else
                {
                    await Dialogs.AlertAsync("Votación finalizada exitosamente");
                    HomeCommand.Execute(null);
                }
                    
            }

        }

        public int EVOTE_ElectionProcessDefinition_Id { get; set; }

        public override async Task Init(VotingAppResponse parameter)
        {
            // The original positions are kept for submission, because PositionsElected holds
            // filtered copies.
            Positions = parameter.VotingPositions;
            HeighRequest = 0;
            foreach (var vloPosition in Positions)
            {
                PositionsElected.Add(new BallotPosition()
                {
                    Candidates = new ObservableCollection<BallotCandidate>(vloPosition.Candidates.Where(x => x.Elected)),
                    ElectionProcessPosition_Description = vloPosition.ElectionProcessPosition_Description,
                    ElectionProcessPosition_ElectionOrder = vloPosition.ElectionProcessPosition_ElectionOrder,
                    ElectionProcessPosition_MinimumSelectionAllowed = vloPosition.ElectionProcessPosition_MinimumSelectionAllowed,
                    ElectionProcessPosition_NumberOfCandidatesToBeElected = vloPosition.ElectionProcessPosition_NumberOfCandidatesToBeElected,
                    EVOTE_ElectionProcessDefinition_Id = vloPosition.EVOTE_ElectionProcessDefinition_Id,
                    EVOTE_ElectionProcessPosition_Id = vloPosition.EVOTE_ElectionProcessPosition_Id,
                    EVOTE_VoterSection_Id = vloPosition.EVOTE_VoterSection_Id,
                    IsNull = vloPosition.IsNull,
                    VoterSection_Name = vloPosition.VoterSection_Name
                });

                // Adds 100 per position, matching the one summary entry added to PositionsElected
                // on each pass.
                HeighRequest += 100;
            }

            Title = parameter.Definition.ElectionProcessDefinition_Description;
            EVOTE_ElectionProcessDefinition_Id = parameter.Definition.EVOTE_ElectionProcessDefinition_Id;
        }
    }
}
