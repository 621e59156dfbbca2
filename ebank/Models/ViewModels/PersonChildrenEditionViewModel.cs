/*
 * Form for adding or editing one of the customer's children. Init(parameter) first loads the
 * gender and student category option lists, then either copies the passed child into the form or
 * sets defaults for a new one. SaveCommand validates the form and sends every field in a single
 * ProcessChildren request, then returns to the previous page on success. Both option lists start
 * with a placeholder whose id is 0, and validation rejects that id as "not selected".
 */
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using Fenvaza.ERP.Services.APP.Models.App.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class PersonChildrenEditionViewModel : BaseViewModel<PersonChildrenItem>
    {
        #region Constructor

        private readonly IApiDataService _ApiDataService;

        public PersonChildrenEditionViewModel(INavService navService,
                                                IApiDataService apiDataService,
                                                IAnalyticsService analyticsService,
                                                IUserDialogs dialogs,
                                                IPathService dbPathService,
                                                AppData data)
                                                : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            SaveCommand = new Command(async () => await SaveDataAsync());
            _Gender = new ObservableCollection<ListItem>();
            _StudentCategory = new ObservableCollection<ListItem>();
            // Placeholder selections with id 0 stay in effect until Init replaces them, and are
            // kept if no matching option is found.
            _SelectedGender = new ListItem() { DATA_ListValues_Id = 0, ListValues_Name = "SELECCIONE GENERO" };
            _SelectedStudentCategory = new ListItem() { DATA_ListValues_Id = 0, ListValues_Name = "SELECCIONE CATEGORIA" };
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Has no body; the work happens in Init(PersonChildrenItem).
        /// </summary>
        public override async Task Init()
        {
        }

        private ObservableCollection<ListItem> _Gender;

        public ObservableCollection<ListItem> Gender
        {
            get => _Gender;
            set
            {
                _Gender = value;
                OnPropertyChanged("Gender");
            }
        }

        private ObservableCollection<ListItem> _StudentCategory;

        public ObservableCollection<ListItem> StudentCategory
        {
            get => _StudentCategory;
            set
            {
                _StudentCategory = value;
                OnPropertyChanged("StudentCategory");
            }
        }

        private ListItem _SelectedGender;

        public ListItem SelectedGender
        {
            get => _SelectedGender;
            set
            {
                _SelectedGender = value;
                OnPropertyChanged("SelectedGender");
            }
        }

        private ListItem _SelectedStudentCategory;

        public ListItem SelectedStudentCategory
        {
            get => _SelectedStudentCategory;
            set
            {
                _SelectedStudentCategory = value;
                OnPropertyChanged("SelectedStudentCategory");
            }
        }

        /// <summary>
        /// Requests the option lists with the GetParameters action. On success both lists are
        /// replaced and a placeholder with id 0 is inserted at index 0. On failure the lists stay
        /// as they were (empty after construction) and the session message is shown.
        /// </summary>
        private async Task LoadParamsAsync()
        {
            if (IsBusy) { return; }
            IsBusy = true;

            PersonChildrenAppResponse vloResponse =null;
            try
            {
                using (Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando Datos", new Dictionary<string, string> { { "Method", "PersonChildrenEditionViewModel.LoadParamsAsync()" } });
                    var vloRequest = new PersonChildrenAppRequest()
                    { 
                        Action = ChildrensAction.GetParameters           
                    };
                    vloResponse = await _ApiDataService.CustomerChildrens(vloRequest);

                }
            }
            catch (Exception ex)
            {
                // The error is tagged with a different method name than this one.
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "AddressViewModel.LoadDataAsync()" } });
            }
            finally
            {
                IsBusy = false;
            }

            if (vloResponse != null && vloResponse.SessionTag.IsSuccessFull)
            {
                Gender = new ObservableCollection<ListItem>(vloResponse.Gender);
                StudentCategory = new ObservableCollection<ListItem>(vloResponse.StudentCategory);

                Gender.Insert(0, new ListItem() { DATA_ListValues_Id = 0, ListValues_Name = "SELECCIONE GENERO" });
                StudentCategory.Insert(0, new ListItem() { DATA_ListValues_Id = 0, ListValues_Name = "SELECCIONE CATEGORÍA" });


            }
            else
            {
                await ShowMessageAsync(vloResponse?.SessionTag);
            }
        }

        /// <summary>
        /// Option lists must load first so the lookups below can find the child's gender and
        /// category.
        /// </summary>
        public override async Task Init(PersonChildrenItem parameter)
        {
            await LoadParamsAsync();

            // A null parameter means a new child; otherwise the form is filled from the passed
            // item.
            if (parameter != null)
            {
                this.PERS_Person_Id = parameter.PERS_Person_Id;
                this.PERS_PersonChildren_Id = parameter.PERS_PersonChildren_Id;
                PersonChildren_Name = parameter.PersonChildren_Name;
                PersonChildren_Active = parameter.PersonChildren_Active;
                // Adopted is stored as a number: 1 becomes true, while 0 or null becomes false.
                PersonChildren_Adopted = parameter.PersonChildren_Adopted.GetValueOrDefault(0) == 1 ? true : false;
                // .Value throws if the passed child has no birth date, and the exception leaves
                // Init.
                PersonChildren_BirthDate = parameter.PersonChildren_BirthDate.Value;

                _PersonChildren_Active = parameter.PersonChildren_Active;

                 // Picks the option whose id matches the stored category; when none matches, the
                 // placeholder stays selected.
                 SelectedStudentCategory  = StudentCategory
                        .Where(x => x.DATA_ListValues_Id == parameter.PersonChildren_StudentCategory)
                        .FirstOrDefault() ?? SelectedStudentCategory;
                SelectedGender = Gender
                    .Where(x => x.DATA_ListValues_Id == parameter.PersonChildren_Gender)
                    .FirstOrDefault() ?? SelectedGender;


            }
            else
            {
                // After a successful load the first option is the inserted placeholder, so a new
                // child starts unselected; with empty lists the constructor placeholder remains.
                SelectedGender = Gender.FirstOrDefault() ?? SelectedGender;
                // Id 0 is sent for a new child, while an existing child keeps the id copied in
                // Init.
                PERS_PersonChildren_Id = 0;
                SelectedStudentCategory = _StudentCategory.FirstOrDefault() ?? SelectedStudentCategory;
                // A new child defaults to yesterday's date and an active value of 1.
                PersonChildren_BirthDate = DateTime.Now.AddDays(-1);
                PersonChildren_Active = 1;

            }

        }

        /// <summary>
        /// Id of the child being edited; Init sets it to 0 for a new one and leaves it unset when
        /// neither branch of Init has run.
        /// </summary>
        public System.Nullable<int> PERS_PersonChildren_Id { get; set; }


        public System.Nullable<int> PERS_Person_Id { get; set; }

        private string _PersonChildren_Name;

        public string PersonChildren_Name
        {
            get => _PersonChildren_Name;
            set
            {
                _PersonChildren_Name = value;
                OnPropertyChanged("PersonChildren_Name");
            }
        }

        private int? _PersonChildren_Active;

        public int? PersonChildren_Active
        {
            get => _PersonChildren_Active;
            set
            {
                _PersonChildren_Active = value;
                OnPropertyChanged("PersonChildren_Active");
            }
        }

        private bool _PersonChildren_Adopted;

        public bool PersonChildren_Adopted
        {
            get => _PersonChildren_Adopted;
            set
            {
                _PersonChildren_Adopted = value;
                OnPropertyChanged("PersonChildren_Adopted");
            }
        }

        private DateTime _PersonChildren_BirthDate;

        public DateTime PersonChildren_BirthDate
        {
            get => _PersonChildren_BirthDate;
            set
            {
                _PersonChildren_BirthDate = value;
                OnPropertyChanged("PersonChildren_BirthDate");
            }
        }
        #endregion Properties region

        #region Commands

        public ICommand CancelTapCommand
        {
            get
            {
                // Leaves the form without saving.
                return new Command(async () =>
                {
                    await NavService.GoBack();
                });
            }
        }

        public ICommand SaveCommand { get; }

        #endregion
        #region Private Methods

        /// <summary>
        /// Uses IsBusy as a guard and clears it again when validation fails, so the user can
        /// correct the form and save again. The request sends the backing fields, with adopted as 1
        /// or 0 and the selected option ids. On success the form navigates back; otherwise the
        /// session message is shown.
        /// </summary>
        private async Task SaveDataAsync()
        {
            if (IsBusy) { return; }
            IsBusy = true;
            if (!await ValidateDataAsync())
            {
                IsBusy = false;
                return;
            }

            PersonChildrenAppResponse vloResponse = null;
            try
            {
                using (Dialogs.Loading("Salvando datos..."))
                {
                    AnalyticsService.TrackEvent("Salvando datos", new Dictionary<string, string> { { "Method", "PersonChildrenEditionViewModel.SaveDataAsync()" } });

                    var vloRequest = new PersonChildrenAppRequest()
                    {
                        Action = ChildrensAction.ProcessChildren,
                        PersonChildren_Active = _PersonChildren_Active,
                        PersonChildren_Adopted = _PersonChildren_Adopted ? 1 : 0,
                        PersonChildren_BirthDate = this._PersonChildren_BirthDate,
                        PersonChildren_Gender = this._SelectedGender.DATA_ListValues_Id,
                        PersonChildren_StudentCategory = this._SelectedStudentCategory.DATA_ListValues_Id,
                        PersonChildren_Name = this._PersonChildren_Name,
                        PERS_PersonChildren_Id = this.PERS_PersonChildren_Id,
                        PERS_Person_Id = this.PERS_Person_Id
                    };
                    vloResponse = await _ApiDataService.CustomerChildrens(vloRequest);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "AddressViewModel.SaveDataAsync()" } });
            }
            finally
            {
                IsBusy = false;
            }

            if (vloResponse != null && vloResponse.SessionTag.IsSuccessFull)
            {
                // The list page reloads only if its own Init runs again when it is shown.
                await NavService.GoBack();
            }
            else
            {
                await ShowMessageAsync(vloResponse?.SessionTag);
            }
        }

        /// <summary>
        /// Name and gender are checked only while the form is still valid, so at most one of those
        /// alerts appears. The category check has no such condition, so an empty name plus a
        /// placeholder category gives two alerts, and the result is false.
        /// </summary>
        private async Task<bool> ValidateDataAsync()
        {
            bool vlbIsValid = true;
            if (String.IsNullOrEmpty(PersonChildren_Name) && vlbIsValid)
            {
                vlbIsValid = false;
                await Dialogs.AlertAsync("Nombre es requerido");
            }
            // Id 0 is the placeholder, so leaving it selected counts as no gender chosen.
            if (this.SelectedGender.DATA_ListValues_Id == 0 && vlbIsValid)
            {
                vlbIsValid = false;
                await Dialogs.AlertAsync("Genéro es requerido");
            }
            if (this.SelectedStudentCategory.DATA_ListValues_Id == 0)
            {
                vlbIsValid = false;
                await Dialogs.AlertAsync("Categoría de Estudiante Requerida");
            }

            return vlbIsValid;
        }

        #endregion

    }

}
