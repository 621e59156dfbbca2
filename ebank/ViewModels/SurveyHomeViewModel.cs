using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ebank.Helpers;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    /// <summary>
    /// VIEW MODEL PARA LA VISTA MODAL "SurveyHomePage"
    /// </summary>
    public class SurveyHomeViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;

        private ObservableCollection<SurveysToTake> _Surveys;
        public ObservableCollection<SurveysToTake> Surveys { get { return _Surveys; } set { _Surveys = value; OnPropertyChanged(nameof(Surveys)); } }

        public Command SurveyTapCommand { get; set; }

        /// <summary>
        /// Inicializa una nueva instancia de <see cref="SurveyHomeViewModel"/>.
        /// </summary>
        /// <param name="navService">Instancia del Servicio de Navegacion</param>
        /// <param name="apiDataService">Instancia del Servicio API</param>
        /// <param name="analyticsService">Instancia del Servicio de Analíticas</param>
        /// <param name="dialogs">Instancia del servicio para Alertas y Diálogos</param>
        public SurveyHomeViewModel(
            INavService navService,
            IApiDataService apiDataService,
            IAnalyticsService analyticsService,
            Acr.UserDialogs.IUserDialogs dialogs, 
            DataBase.IPathService dbPathService, 
            AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            this._ApiDataService = apiDataService;

            this._Surveys = new ObservableCollection<SurveysToTake>();
            // Each tap runs the load, and navigation happens only when a usable response comes
            // back.
            SurveyTapCommand = new Command<SurveysToTake>(async obj => await this.SurveysToTakeCommandAction(obj));
        }

        /// <summary>
        /// Invoca el metodo <see cref="LoadSurveyData(SurveysToTake)"/>
        /// Si el resultado es satisfactorio, se le pasa el resultado al metodo <see cref="NavService.NavigateTo"/>
        /// </summary>
        /// <param name="obj">Objeto seleccionado de la lista de Encuestas pendientes</param>
        private async Task SurveysToTakeCommandAction(SurveysToTake obj) 
        {
            var vloParam = await this.LoadSurveyData(obj);
            if (vloParam != null) 
            {
                await NavService.NavigateTo<SurveyApplicationViewModel, Models.Response.SurveyAppResponse>(vloParam);
            }
        }

        /// <summary>
        /// TAREA ASINCRONA QUE OBTIENE LAS PREGUNTAS DE LA ENCUESTA SELECCIONADA
        /// </summary>
        /// <param name="obj">La encuesta seleccionada</param>
        private async Task<SurveyAppResponse> LoadSurveyData(SurveysToTake obj) 
        {
            // A tap during any load returns null, so the caller does not navigate and the survey
            // does not open twice.
            if (IsBusy) return null;
            IsBusy = true;
            SurveyAppResponse respuesta = null;
            try
            {
                using (Dialogs.Loading("Preparando Encuesta...")) 
                {
                    AnalyticsService.TrackEvent("Obteniendo Datos de Encuesta", new Dictionary<string, string>
                    {
                        { "Method", "ViewModel.LoadSurveyData()" }
                    });

                    var vloSurveyRqst = new SurveyAppRequest();
                    // If SRVY_SurveyDefinition_Id has no value, .Value throws; the catch logs it
                    // and the null response falls into the message branch below.
                    vloSurveyRqst.SurveyDefinition_Id = obj.SRVY_SurveyDefinition_Id.Value;

                    respuesta = await this._ApiDataService.GetSurveyQuestions(vloSurveyRqst);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", "ViewModel.LoadSurveyData()" }
                });
            }
            finally 
            {
                // IsBusy is cleared in finally so that a failed request does not block later taps.
                IsBusy = false;
            }

            // A thrown exception, a null result and an unsuccessful session all end here.
            // SessionTag may be passed on as null.
            if (respuesta == null || !respuesta.SessionTag.IsSuccessFull)
            {
                await this.ShowMessageAsync(respuesta?.SessionTag, false);
                // The failed response is cleared so SurveysToTakeCommandAction never navigates
                // with it.
                respuesta = null;
            }

            return respuesta;
        }

        /// <summary>
        /// Anula el método predeterminado de View Model
        /// Llama al metodo <see cref="LoadSurveys"/>
        /// </summary>
        public override async Task Init()
        {
            await this.LoadSurveys();
        }

        /// <summary>
        /// TAREA ASINCRONA QUE CARGA LAS ENCESTAS PENDIENTES
        /// </summary>
        private async Task LoadSurveys()
        {
            // If a survey load is already running, Init returns without loading the list.
            if (IsBusy) return;
            IsBusy = true;

            SurveyAppResponse vloSurveyDefinition = null;
            try
            {
                Data = null;
                AnalyticsService.TrackEvent("Obteniendo encuestas pendientes", new Dictionary<string, string>
                {
                    { "Method", "ViewModel.LoadSurveys()" }
                });

                var vloAppRqst = new SurveyAppRequest();
                vloSurveyDefinition = await this._ApiDataService.GetSurveyDefinition(vloAppRqst);
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", "ViewModel.LoadSurveys()" }
                });
            }
            finally
            {
                IsBusy = false;
            }

            if (vloSurveyDefinition == null || !vloSurveyDefinition.SessionTag.IsSuccessFull)
            {
                // On failure the current Surveys list is kept unchanged.
                await this.ShowMessageAsync(vloSurveyDefinition?.SessionTag, false);
            }
            else 
            {
                // The whole collection is replaced, which raises PropertyChanged for Surveys,
                // instead of adding items to the existing instance.
                Surveys = new ObservableCollection<SurveysToTake>(vloSurveyDefinition.SurveyDefinitions);
            }
        }

    }// FINAL DEL CLASS
}// FINAL DEL NAMESPACE
