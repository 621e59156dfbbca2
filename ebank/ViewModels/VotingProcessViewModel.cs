/*
 * Drives the ballot screen one position at a time over the positions received from the home
 * screen. Init(VotingAppResponse) stores the positions, adds blank-vote candidates where a
 * position allows zero selections, and shows the position at CurrentPositionIndex.
 * NextPositionCommand validates the on-screen position before advancing. FinishProcessCommand
 * validates the on-screen position and passes the same Positions objects, with their candidates'
 * Elected flags, to the validation screen. Candidate profiles are fetched on demand and shown in a
 * popup bound to this view model.
 */
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Exceptions;
using ebank.Models;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using ebank.Views.CustomControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class VotingProcessViewModel : BaseViewModel<VotingAppResponse>
    {
        private readonly IApiDataService _ApiDataService;

        public ICommand ViewMoreInfoCommand => new Command(() => { return; });
        public ICommand ViewCandidateDetail { get; set; }
        public ICommand ScrollToTop { get; set; }
        public List<BallotPosition> Positions { get; set; }
        /// <summary>
        /// Index into Positions of the position on screen. The constructor sets it to 0, each
        /// validated Next adds one, and Init() resets it to 0.
        /// </summary>
        public int CurrentPositionIndex { get; set; }

        private bool _IsRequired;
        /// <summary>
        /// True when the on-screen position has a minimum selection of exactly 1. Only
        /// PopulateVoting sets it.
        /// </summary>
        public bool IsRequired
        {
            get => _IsRequired;
            set { _IsRequired = value; OnPropertyChanged(nameof(IsRequired)); }
        }


        public Command OnCloseInvoiceCommand { get; set; }

        private BallotPosition _CurrentPosition;
        public BallotPosition CurrentPosition
        {
            get => _CurrentPosition;
            set { _CurrentPosition = value; OnPropertyChanged(nameof(CurrentPosition)); }
        }

        private bool _HasNextPosition;
        /// <summary>
        /// Recomputed by PopulateVoting, and false while the last position is on screen.
        /// </summary>
        public bool HasNextPosition
        {
            get => _HasNextPosition;
            set { _HasNextPosition = value; OnPropertyChanged(nameof(HasNextPosition)); }
        }

        public Command FinishProcessCommand { get; set; }
        public Command NextPositionCommand { get; set; }
        public Command ExitTapCommand { get; set; }

        public VotingProcessViewModel(INavService navService
            , IApiDataService apiDataService
            , IAnalyticsService analyticsService
            , IUserDialogs dialogs
            , IPathService dbPathService
            , AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;

            FinishProcessCommand = new Command(async () => await FinishProcessCommandAction());
            NextPositionCommand = new Command(async () => await NextPositionCommandAction());
            ExitTapCommand = new Command(async () => await ExitTapCommandAction());
            CurrentPositionIndex = 0;
            ViewCandidateDetail = new Command<int>(async (obj) => await ViewCandidateDetailAsync(obj));
            // A non-null placeholder, so bindings to CurrentPosition have an object before
            // Init(VotingAppResponse) runs.
            _CurrentPosition = new BallotPosition();
            OnCloseInvoiceCommand = new Command(async () => await OnCloseInvoiceCommandAction());
        }

        private async Task OnCloseInvoiceCommandAction()
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
        }

        /// <summary>
        /// obj is the candidate id from the command parameter, and the request pairs it with the
        /// stored definition id. Only a successful response opens the popup. An unsuccessful
        /// response shows nothing, a UserException shows its message, and other exceptions are only
        /// tracked.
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

                if (vloResult != null && vloResult.SessionTag.IsSuccessFull)
                {
                    PopupInvoicePage invoice = new PopupInvoicePage(vloResult.ElectionProcessCandidate_Profile);
                    // Binding the popup to this view model gives it this view model's commands,
                    // such as OnCloseInvoiceCommand, which pops every open popup.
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
            if (!await Dialogs.ConfirmAsync(new ConfirmConfig() { CancelText = "No", Message = "¿Está seguro que desea abandonar la votación?", OkText = "Sí" }))
            {
                // Declining the confirmation leaves the user on the ballot.
                IsBusy = false;
                return;
            }

            await NavService.GoBack();
        }

        /// <summary>
        /// Advances only when the current position passes GetVotingSelectionAsync. On failure that
        /// method has already shown its alert, so the index stays unchanged. A UserException is
        /// shown as an alert.
        /// </summary>
        private async Task NextPositionCommandAction()
        {
            try
            {
                if (await GetVotingSelectionAsync(CurrentPositionIndex))
                {
                    CurrentPositionIndex++;
                    PopulateVoting(CurrentPositionIndex);
                }
            }
            catch (UserException ex)
            {
                Dialogs.Alert(ex.Message);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// -1 counts as no position and fails validation. Any other value must be a valid index
        /// into Positions.
        /// </summary>
        public async Task<bool> GetVotingSelectionAsync(int pvnPositionID)
        {
            if (pvnPositionID == -1)
                return false;

            BallotPosition vloItem = Positions[pvnPositionID];

            return await GetSelectedOptionsAsync(vloItem);
        }

        /// <summary>
        /// Validation rules: a position without candidates always passes, and a null vote fails if
        /// anything is selected. Otherwise the number elected must equal the required count.
        /// Example: when 2 are required, one elected candidate triggers the "Debe seleccionar 2"
        /// alert, and three trigger the "sólo 2" alert; both return false. Blank-vote candidates
        /// are in Candidates, so electing them counts toward the number. A non-null vote with
        /// nothing selected fails even when the required count is 0.
        /// </summary>
        private async Task<bool> GetSelectedOptionsAsync(BallotPosition vloItem)
        {
            if (vloItem.Candidates != null && vloItem.Candidates.Count > 0)
            {
                int vnCandidatesSelected = vloItem.Candidates.Where(x => (x.Elected)).Count();

                if (vloItem.IsNull && vnCandidatesSelected > 0)
                {
                    await Dialogs.AlertAsync(string.Format("Votación por {0} incompleta. Su Votación es Nula por lo que no debe seleccionar candidatos.", vloItem.ElectionProcessPosition_Description));
                    return false;
                }

                if (!vloItem.IsNull && vnCandidatesSelected < vloItem.ElectionProcessPosition_NumberOfCandidatesToBeElected)
                {
                    await Dialogs.AlertAsync(string.Format("Votación por {0} incompleta. Debe seleccionar {1} candidato(s). [Oprima Aquí para continuar]", vloItem.ElectionProcessPosition_Description, vloItem.ElectionProcessPosition_NumberOfCandidatesToBeElected));
                    return false;
                }


                if (!vloItem.IsNull && vnCandidatesSelected > vloItem.ElectionProcessPosition_NumberOfCandidatesToBeElected)
                {
                    await Dialogs.AlertAsync(string.Format("Votación por {0} incompleta. Debe seleccionar sólo {1} candidato(s).", vloItem.ElectionProcessPosition_Description, vloItem.ElectionProcessPosition_NumberOfCandidatesToBeElected));
                    return false;
                }

                if (vnCandidatesSelected <= 0 && !vloItem.IsNull)
                {
                    await Dialogs.AlertAsync(string.Format("Votación por {0} incompleta. Debe seleccionar sólo {1} candidato(s).", vloItem.ElectionProcessPosition_Description, vloItem.ElectionProcessPosition_NumberOfCandidatesToBeElected));
                    return false;
                }
            }

            return true;
        }

        public override async Task Init()
        {
            // Runs only when positions are loaded. The loop leaves every position's IsNull false,
            // passing through true first; then the first position is shown again.
            if (Positions?.Count > 0)
            {
                foreach (BallotPosition item in Positions)
                {
                    item.IsNull = true;
                    item.IsNull = false;
                }

                CurrentPositionIndex = 0;
                PopulateVoting(CurrentPositionIndex);
            }
        }


        public int EVOTE_ElectionProcessDefinition_Id { get; set; }

        public override async Task Init(VotingAppResponse parameter)
        {
            // CurrentPositionIndex is still 0 from the constructor, so the first position is shown
            // at the end of this method.
            Positions = parameter.VotingPositions;


            foreach(BallotPosition item in Positions)
            {

                // Blank candidates are added only to positions with minimum selection 0 that have
                // at least one candidate. The count is the smaller of the candidate count and the
                // number to elect. Example: 5 candidates electing 2 get 2 blanks, and 1 candidate
                // electing 2 gets 1 blank.
                if(item.ElectionProcessPosition_MinimumSelectionAllowed == 0 && item.Candidates != null && 
                    item.Candidates.Count > 0)
                {
                    if(item.Candidates.Count <= item.ElectionProcessPosition_NumberOfCandidatesToBeElected)
                        CreateEmptyCandidate(item.Candidates.Count, item);
                    else
                        CreateEmptyCandidate(item.ElectionProcessPosition_NumberOfCandidatesToBeElected, item);
                }

            }

            Title = parameter.Definition.ElectionProcessDefinition_Description;
            EVOTE_ElectionProcessDefinition_Id = parameter.Definition.EVOTE_ElectionProcessDefinition_Id;

            PopulateVoting(CurrentPositionIndex);
        }

        /// <summary>
        /// Max order and max id are recomputed on every iteration, including blanks already added,
        /// so each new blank gets a larger order and id. Example: orders 1–3, ids 10–12, position
        /// id 5. The first blank gets order 4 and id 100+5+12+1=118. The second gets order 5 and id
        /// 100+5+118+1=224.
        /// </summary>
        private void CreateEmptyCandidate(int pvnCount, BallotPosition vloPosition)
        {
            for (int i = 0; i < pvnCount; i++)
            {
                int vnOrder = vloPosition.Candidates.Max(x => x.ElectionProcessCandidate_Order);
                int vnIdCandidate = vloPosition.Candidates.Max(x => x.EVOTE_ElectionProcessCandidate_Id);

                vloPosition.Candidates.Add(new BallotCandidate()
                {
                    Elected = false,
                    ElectionProcessCandidate_IdNumber = "Voto en blanco",
                    ElectionProcessCandidate_Name = "Voto en blanco",
                    ElectionProcessCandidate_Order = vnOrder + 1,
                    EVOTE_ElectionProcessPosition_Id = vloPosition.EVOTE_ElectionProcessPosition_Id,
                    EVOTE_ElectionProcessCandidate_Id = 100 + vloPosition.EVOTE_ElectionProcessPosition_Id + vnIdCandidate + 1,
                    IsBlankCandidate = true,
                    ElectionProcessCandidate_Profile = "Voto en Blanco"
                });
            }
        }

        /// <summary>
        /// pvnPosition must be a valid index into Positions. The method does nothing when Positions
        /// is null or empty.
        /// </summary>
        private void PopulateVoting(int pvnPosition)
        {
            if(Positions != null && Positions.Count() > 0)
            {
                BallotPosition posicion = Positions[pvnPosition];
                IsRequired = posicion.ElectionProcessPosition_MinimumSelectionAllowed == 1;
                CurrentPosition = posicion;
                // A fresh BaseRequest is created here only to read SessionTag.AppVersionID for the
                // image URLs.
                BaseRequest vloRequest = new BaseRequest();

                if(CurrentPosition != null && CurrentPosition.Candidates != null)
                {
                    foreach (BallotCandidate item in CurrentPosition.Candidates.Where(x => !x.IsBlankCandidate))
                    {
                        // Each non-blank candidate's URL is the image endpoint resolved against
                        // BaseUri, followed by "/AppVersionID/candidateId". Blank-vote candidates
                        // are skipped.
                        Uri url = new Uri(_ApiDataService.BaseUri, "api/ElectronicVote/GetCandidateImage");
                        item.ImageUrl = url.ToString() + string.Format("/{0}/{1}", vloRequest.SessionTag.AppVersionID,  item.EVOTE_ElectionProcessCandidate_Id);
                    }
                }

                // Example with three positions: at index 1, 2 <= 2 gives true; at index 2, 3 <= 2
                // gives false.
                HasNextPosition = (pvnPosition + 1) <= Positions.Count - 1;
                // ScrollToTop is optional; when it is assigned, it runs after every position
                // change.
                ScrollToTop?.Execute(null);
            }
           
        }

        /// <summary>
        /// Validates only the position at CurrentPositionIndex, because earlier positions were
        /// validated when Next moved past them. The definition handed on carries only the id.
        /// </summary>
        private async Task FinishProcessCommandAction()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                if (!await GetVotingSelectionAsync(CurrentPositionIndex))
                {
                    // Also reset in finally, so returning here clears the flag twice.
                    IsBusy = false;
                    return;
                }

                AnalyticsService.TrackEvent("Ir a Validar Votación", new Dictionary<string, string> { { "Method", "ViewModel.FinishProcessCommandAction()" } });

                VotingAppResponse vlResult = new VotingAppResponse();
                vlResult.VotingPositions = Positions;
                vlResult.Definition = new ElectionProcessDefinition() { EVOTE_ElectionProcessDefinition_Id= EVOTE_ElectionProcessDefinition_Id };
                await NavService.NavigateTo<VotingValidationViewModel, VotingAppResponse>(vlResult);
            }
            catch (UserException ex)
            {
                await Dialogs.AlertAsync(ex.Message);
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.FinishProcessCommandAction()" } });
            }
            finally
            {
                IsBusy = false;
            }

        }

    }
}
