/*
 * Runs a survey screen that shows one top-level question at a time, records the answers and
 * submits them. Init(parameter) loads the question list and shows the first question.
 * NextQuestionCommand validates and records the current answers, then moves to the next question
 * or to the one an answer jumps to. FinishSurveyProcessCommand records the last question, asks for
 * confirmation and sends every collected answer to the API. Positions are indexes into the list of
 * questions that have no parent, and that list is rebuilt on each call. GROUP questions expand
 * into their child questions, ordered by SurveyQuestion_Order. Answers is the shared store,
 * rebuilt for a question each time it is recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ebank.Models.Request;
using System.Windows.Input;
using ebank.Models.Response;
using ebank.Models.Base;
using Acr.UserDialogs;
using ebank.Services;
using ebank.Exceptions;
using ebank.DataBase;

namespace ebank.ViewModels
{
    /// <summary>
    /// Navigation state lives in CurrentQuestionIndex, collected answers in Answers, and the
    /// question being shown in CurrentQuestion; Questions must be set through Init(parameter)
    /// before any command runs.
    /// </summary>
    public class SurveyApplicationViewModel : BaseViewModel<SurveyAppResponse>
    {
        private readonly IApiDataService _ApiDataService;
        private ObservableCollection<SurveysToTake> _Surveys;
        private bool _IsRequiredQuestion;
        /// <summary>
        /// Backing list for the page's question; PopulateQuestion clears it before adding, so it
        /// holds at most one top-level question.
        /// </summary>
        private ObservableCollection<SurveyQuestion> _CurrentQuestion;
        private bool _HasNextQuestion;
        public ObservableCollection<SurveysToTake> Surveys
        {
            get => _Surveys;
            set
            {
                _Surveys = value;
                OnPropertyChanged(nameof(Surveys));
            }
        }
        public List<SurveyRunAnswers> Answers { get; set; }
        public List<SurveyQuestion> Questions { get; set; }
        /// <summary>
        /// Position in the list of parentless questions, not a question id; it is set to -1 once
        /// the user confirms finishing.
        /// </summary>
        public int CurrentQuestionIndex { get; set; }
        public bool IsRequiredQuestion
        {
            get => _IsRequiredQuestion;
            set
            {
                _IsRequiredQuestion = value;
                OnPropertyChanged(nameof(IsRequiredQuestion));
            }
        }
        public ObservableCollection<SurveyQuestion> CurrentQuestion
        {
            get => _CurrentQuestion;
            set
            {
                _CurrentQuestion = value;
                OnPropertyChanged(nameof(CurrentQuestion));
            }
        }

        public bool HasNextQuestion
        {
            get => _HasNextQuestion;
            set
            {
                _HasNextQuestion = value;
                OnPropertyChanged(nameof(HasNextQuestion));
            }
        }
        public Command FinishSurveyProcessCommand { get; set; }
        public Command NextQuestionCommand { get; set; }
        public Command ExitTapCommand { get; set; }
        /// <summary>
        /// Every command wraps an async action, and display starts at position 0.
        /// </summary>
        public SurveyApplicationViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _Surveys = new ObservableCollection<SurveysToTake>();
            FinishSurveyProcessCommand = new Command(async () => { await FinishSurveyProcessCommandAction(); });
            NextQuestionCommand = new Command(async () => { await NextQuestionCommandAction(); });
            ExitTapCommand = new Command(async () => { await ExitTapCommandAction(); });
            CurrentQuestionIndex = 0;
            Answers = new List<SurveyRunAnswers>();
            _CurrentQuestion = new ObservableCollection<SurveyQuestion>();
        }

        /// <summary>
        /// Goes back only after the user confirms; answering No resets IsBusy and leaves the survey
        /// as it is.
        /// </summary>
        private async Task ExitTapCommandAction()
        {
            var vlbcontinuar = await Dialogs.ConfirmAsync(new ConfirmConfig() { CancelText = "No",
                            Message = "Está seguro que desea abandonar la encuesta?", OkText = "Sí" });
            if (vlbcontinuar == false)
            {
                IsBusy = false;
                return;
            }
            await NavService.GoBack();
        }

        /// <summary>
        /// A UserException from validation is shown as an alert, and the index stays unchanged
        /// because the throw comes before any index update.
        /// </summary>
        private async Task NextQuestionCommandAction()
        {
            try
            {
                var vlnNextQuestion = GetRunAnswers(CurrentQuestionIndex);
                if (vlnNextQuestion != null)
                {
                    // Turns the jump target's question id into a position in the parentless list;
                    // FindIndex gives -1 when the id is not a top-level question.
                    var vloQuestNext = Questions.Where(x=>x.SurveyQuestion_ParentQuestion == null).ToList().FindIndex(x=>x.SRVY_SurveyQuestion_Id == vlnNextQuestion);
                    // Only forward jumps are followed. At index 2, a jump to position 5 moves to
                    // 5, while a jump to position 1, or an unmatched id giving -1, just moves to
                    // 3.
                    if (vloQuestNext <= CurrentQuestionIndex)
                    {
                        CurrentQuestionIndex++;
                    }
                    else
                    {
                        CurrentQuestionIndex = vloQuestNext;
                    }

                }
                else
                {
                    CurrentQuestionIndex++;
                }
                
                PopulateQuestion(CurrentQuestionIndex);
            }
            catch (UserException vloEx)
            {
                Dialogs.Alert(vloEx.Message);
            }
            catch (Exception vloEx)
            {
                throw vloEx;
            }
        }

        /// <summary>
        /// Records the answers for the question at the given position in the parentless list and
        /// returns the id of the question an answer jumps to, or null. Position -1 returns null
        /// without touching Answers.
        /// </summary>
        public int? GetRunAnswers(int pvnQuestionID)
        {
            int? vlnNextQuestion = default;
            if(pvnQuestionID == -1)
            {
                return vlnNextQuestion;
            }
            var vloTempQuestion = (Questions.Where(x=>x.SurveyQuestion_ParentQuestion == null).ToList());

            var vloQuestion = vloTempQuestion[pvnQuestionID];
            // Drops earlier entries for this question and for any of its child questions, so going
            // back and answering again replaces entries instead of duplicating them.
            Answers.RemoveAll(x => x.SRVY_SurveyQuestion_Id == vloQuestion.SRVY_SurveyQuestion_Id || Questions.Any(q => q.SurveyQuestion_ParentQuestion == vloQuestion.SRVY_SurveyQuestion_Id && q.SRVY_SurveyQuestion_Id == x.SRVY_SurveyQuestion_Id));
            var vloTemp = new List<SurveyRunAnswers>();
            // In a group, each child gets the group's mutually exclusive flag, so GetAnswer sends
            // the child's multiple-text entries to vloTemp instead of straight to Answers. When
            // several children set a nonzero jump, the last one in order wins.
            if (vloQuestion.SurveyQuestion_Type == "GROUP")
            {
                var vloQuestAns = Questions.Where(x=>x.SurveyQuestion_ParentQuestion == vloQuestion.SRVY_SurveyQuestion_Id)
                    .OrderBy(x=>x.SurveyQuestion_Order).ToList();
                foreach (var item in vloQuestAns)
                {
                    item.SurveyQuestion_MultiTextMutuallyExclusiveAnswer = vloQuestion.SurveyQuestion_MultiTextMutuallyExclusiveAnswer;
                    var vloAux = GetAnswer(item, vloTemp);
                    if (vloAux != null && vloAux != 0)
                    {
                        vlnNextQuestion = vloAux;
                    }
                }
                // The uniqueness check runs only for exclusive groups with at least two collected
                // entries. Blank texts are ignored: texts "1", "2", "1" give a group for "1" with
                // count 2, so it throws. Because the throw comes before AddRange, none of vloTemp
                // reaches Answers.
                if (vloTemp.Count > 1)
                {
                    if (vloQuestion.SurveyQuestion_MultiTextMutuallyExclusiveAnswer == 1)
                    {
                        var vloRepeatedAns = vloTemp.Where(u => !string.IsNullOrWhiteSpace(u.SurveyRunAnswers_Text)).GroupBy(u => u.SurveyRunAnswers_Text)
                                                        .Select(group => new
                                                        {
                                                            Value = group.Key,
                                                            Count = group.Count()
                                                        })
                                                        .FirstOrDefault(x => x.Count > 1);
                        if (vloRepeatedAns != null)
                        {
                            throw new UserException("Valor seleccionado como respuesta no puede estár repetido. Todos los valores de respuesta de cada pregunta deben de ser diferentes");
                        }
                    }
                }
            }
            else
            {
                vlnNextQuestion = GetAnswer(vloQuestion, vloTemp);
            }

            // Adds the collected entries after the group check has passed; entries from
            // non-exclusive paths were already added inside GetAnswer.
            if (vloTemp.Count > 0)
            {
                Answers.AddRange(vloTemp);
            }
            return vlnNextQuestion;
        }
        /// <summary>
        /// Validates one question and records its answers, returning a nonzero jump target or null.
        /// Question types not handled in the switch record nothing and return null.
        /// </summary>
        private int? GetAnswer(SurveyQuestion vloItem, List<SurveyRunAnswers> pvoTemp)
        {
            int? vlnNextQuestion = default;
            switch (vloItem.SurveyQuestion_Type)
            {
                case "MULTIPLETEXT":
                    // A required question fails only when every answer slot is blank; one filled
                    // slot is enough.
                    if (vloItem.SurveyQuestion_AnswerIsRequired.GetValueOrDefault() != 0)
                    {
                        if (vloItem.ListAnswers.All(x => string.IsNullOrWhiteSpace(x.SurveyRunAnswers_Text)))
                        {
                            throw new UserException("Respuesta es obligatoria");
                        }
                    }
                    // Every answer slot is recorded, blank ones included. Entries go straight to
                    // Answers unless the question is marked mutually exclusive; a null flag counts
                    // as 0.
                    foreach (var item in vloItem.ListAnswers)
                    {
                        if (vloItem.SurveyQuestion_MultiTextMutuallyExclusiveAnswer.GetValueOrDefault() == 0)
                        {
                            Answers.Add(new SurveyRunAnswers()
                            {
                                SRVY_SurveyDefinition_Id = vloItem.SRVY_SurveyDefinition_Id,
                                SRVY_SurveyQuestion_Id = vloItem.SRVY_SurveyQuestion_Id,
                                SRVY_SurveyQuestionAnswer_Id = item.SRVY_SurveyQuestionAnswer_Id,
                                SRVY_SurveyRunRespondent_Id = default,
                                SurveyRunAnswers_Text = item.SurveyRunAnswers_Text
                            });
                        }
                        else
                        {
                            pvoTemp.Add(new SurveyRunAnswers()
                            {
                                SRVY_SurveyDefinition_Id = vloItem.SRVY_SurveyDefinition_Id,
                                SRVY_SurveyQuestion_Id = vloItem.SRVY_SurveyQuestion_Id,
                                SRVY_SurveyQuestionAnswer_Id = item.SRVY_SurveyQuestionAnswer_Id,
                                SRVY_SurveyRunRespondent_Id = default,
                                SurveyRunAnswers_Text = item.SurveyRunAnswers_Text
                            });
                        }
                    }
                    break;
                case "MULTIPLECHOICE":
                    if (vloItem.SurveyQuestion_AnswerIsRequired.GetValueOrDefault() != 0)
                    {
                        if (vloItem.ListAnswers.All(x => string.IsNullOrWhiteSpace(x.SurveyRunAnswers_Text)))
                        {
                            throw new UserException("Respuesta es obligatoria");
                        }
                    }
                    // When more than one option is allowed, each non-blank option is recorded and
                    // no jump is taken.
                    if (vloItem.SurveyQuestion_MCAllowMoreThanOneOption == 1)
                    {
                        foreach (var item in vloItem.ListAnswers.Where(x => !string.IsNullOrWhiteSpace(x.SurveyRunAnswers_Text)))
                        {
                            Answers.Add(new SurveyRunAnswers()
                            {
                                SRVY_SurveyDefinition_Id = vloItem.SRVY_SurveyDefinition_Id,
                                SRVY_SurveyQuestion_Id = vloItem.SRVY_SurveyQuestion_Id,
                                SRVY_SurveyQuestionAnswer_Id = item.SRVY_SurveyQuestionAnswer_Id,
                                SRVY_SurveyRunRespondent_Id = default,
                                SurveyRunAnswers_Text = item.SurveyRunAnswers_Text
                            });
                        }
                        break;
                    }

                    // In single-choice mode only the first non-blank option counts, and only that
                    // option's jump target, when nonzero, is returned.
                    var vloAnswerMC = vloItem.ListAnswers.Where(x => !string.IsNullOrWhiteSpace(x.SurveyRunAnswers_Text)).FirstOrDefault();
                    if (vloAnswerMC != null)
                    {
                        if (vloAnswerMC.SurveyQuestionAnswer_JumpToQuestion != null && vloAnswerMC.SurveyQuestionAnswer_JumpToQuestion != 0)
                        {
                            vlnNextQuestion = vloAnswerMC.SurveyQuestionAnswer_JumpToQuestion;
                        }
                        Answers.Add(new SurveyRunAnswers()
                        {
                            SRVY_SurveyDefinition_Id = vloItem.SRVY_SurveyDefinition_Id,
                            SRVY_SurveyQuestion_Id = vloItem.SRVY_SurveyQuestion_Id,
                            SRVY_SurveyQuestionAnswer_Id = vloAnswerMC.SRVY_SurveyQuestionAnswer_Id,
                            SRVY_SurveyRunRespondent_Id = default,
                            SurveyRunAnswers_Text = vloAnswerMC.SurveyRunAnswers_Text
                        });
                    }
                    break;
                case "SINGLETEXT":
                    if (vloItem.SurveyQuestion_AnswerIsRequired.GetValueOrDefault() != 0)
                    {
                        if (string.IsNullOrWhiteSpace(vloItem.SurveyRunAnswers_Text))
                        {
                            throw new UserException("Respuesta es obligatoria");
                        }
                    }
                    // The text comes from the question itself. The answer id is the first answer
                    // entry's id, or null when ListAnswers is null or empty.
                    Answers.Add(new SurveyRunAnswers()
                    {
                        SRVY_SurveyDefinition_Id = vloItem.SRVY_SurveyDefinition_Id,
                        SRVY_SurveyQuestion_Id = vloItem.SRVY_SurveyQuestion_Id,
                        SRVY_SurveyQuestionAnswer_Id = vloItem.ListAnswers?.FirstOrDefault()?.SRVY_SurveyQuestionAnswer_Id,
                        SRVY_SurveyRunRespondent_Id = default,
                        SurveyRunAnswers_Text = vloItem.SurveyRunAnswers_Text
                    });
                    break;
            }

            return vlnNextQuestion;
        }

        /// <summary>
        /// Does nothing; all setup happens in the overload that takes the survey response.
        /// </summary>
        public override async Task Init()
        {
        }

        /// <summary>
        /// The IsBusy check stops a second tap from sending the survey twice while the first
        /// request is still running.
        /// </summary>
        private async Task FinishSurveyProcessCommandAction()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            SurveyAppResponse vloResponse = null;
            try
            {
                // Records the final question before asking to confirm, so validation errors appear
                // first. Its jump result is ignored, because finishing moves to no other question.
                GetRunAnswers(CurrentQuestionIndex);
                var vlbcontinuar = await Dialogs.ConfirmAsync(new ConfirmConfig() { CancelText = "Cancelar",
                            Message = "Esta seguro que desea continuar?", OkText = "Confirmar" });
                if (vlbcontinuar == false)
                {
                    IsBusy = false;
                    return;
                }
                // At -1, a later GetRunAnswers call returns null at once and leaves Answers alone.
                CurrentQuestionIndex = -1;
                AnalyticsService.TrackEvent("Procesando Encuesta", new Dictionary<string, string> {
                    { "Method", "ViewModel.FinishSurveyProcessCommandAction()" } });

                // The loading overlay closes when the using block ends, so any alert after it is
                // not covered.
                using (Dialogs.Loading("Finalizando encuesta...", null, null, true, MaskType.Clear))
                {
                    // Sends the whole accumulated Answers list, including entries from questions
                    // answered earlier.
                    var vloRequest = new SurveyAppRequest()
                    {
                        RunAnswers = this.Answers,
                        SurveyDefinition_Id = SRVY_SurveyDefinition_Id
                    };
                    vloResponse = await _ApiDataService.ProcessSurvey(vloRequest);
                }
            }
            catch(UserException UEx)
            {
                await Dialogs.AlertAsync(UEx.Message);
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> {
                    { "Method", "ViewModel.LoadSurveys()" } });
                await Dialogs.AlertAsync("No se pudo finalizar la encuesta. Intente nuevamente.");
            }
            finally { IsBusy = false; }

            if (vloResponse is null)
                return;

            // A failed session result shows its message and stays on the page; only success
            // confirms and navigates back.
            if (!vloResponse.SessionTag.IsSuccessFull)
                await ShowMessageAsync(vloResponse?.SessionTag, false);
            else
            {
                await Dialogs.AlertAsync("Encuesta finalizada exitosamente");
                await NavService.GoBack();
            }
        }

        public int SRVY_SurveyDefinition_Id { get; set; }
        /// <summary>
        /// DefinitionInfo.SRVY_SurveyDefinition_Id must hold a value, since .Value throws on null.
        /// The first question shown is position 0, set in the constructor.
        /// </summary>
        public override async Task Init(SurveyAppResponse parameter)
        {
            this.Questions = parameter.Questions;
            Title = parameter.DefinitionInfo.SurveyDefinition_Name;
            SRVY_SurveyDefinition_Id = parameter.DefinitionInfo.SRVY_SurveyDefinition_Id.Value;
            PopulateQuestion(CurrentQuestionIndex);
        }

        /// <summary>
        /// Does nothing when Questions is null or empty; an index past the end of the parentless
        /// list makes the indexer throw.
        /// </summary>
        private void PopulateQuestion(int pvnQuestion)
        {
            if (Questions != null && Questions.Count() > 0)
            {
                _CurrentQuestion.Clear();
                var vloAux = (Questions.Where(x => x.SurveyQuestion_ParentQuestion == null).ToList());
                var vloQuestInfoTemp = vloAux[pvnQuestion];
                if (vloQuestInfoTemp.SurveyQuestion_Type == "GROUP")
                {
                    // Child questions are ordered by SurveyQuestion_Order, the same order
                    // GetRunAnswers uses to read their answers.
                    vloQuestInfoTemp.ChildQuestions = new ObservableCollection<SurveyQuestion>(Questions.Where(x => x.SurveyQuestion_ParentQuestion == vloQuestInfoTemp.SRVY_SurveyQuestion_Id)
                        .OrderBy(x => x.SurveyQuestion_Order));
                }
                // Only a required flag of exactly 1 marks the question as required; null or any
                // other value does not.
                IsRequiredQuestion = vloQuestInfoTemp.SurveyQuestion_AnswerIsRequired == 1 ? true : false;
                CurrentQuestion.Add(vloQuestInfoTemp);
                // True while a later top-level question exists. With 5 top-level questions, index
                // 3 gives 4 <= 4, true, and index 4 gives 5 <= 4, false.
                HasNextQuestion = (pvnQuestion + 1) <= (vloAux.Count() - 1);
            }
        }
    }
}
