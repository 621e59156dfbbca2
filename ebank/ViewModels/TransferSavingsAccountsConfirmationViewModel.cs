/*
 * Confirms a transfer between two savings accounts. The amounts and resulting balances were
 * computed earlier and are handed in as a SavingsTransferCalculations.
 * Init(SavingsTransferCalculations) copies those figures into bindable properties for display.
 * SavingTapCommandAsync asks for confirmation, rounds the amounts, sends them to the API service
 * and, on success, closes the modal pages. CancelSavingTapCommand closes the modal without sending
 * anything. SavingTapCommandAsync reads SavingType, which only Init(SavingsTransferCalculations)
 * sets, so that Init must run before the save command.
 */
using ebank.Models;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class TransferSavingsAccountsConfirmationViewModel : BaseViewModel<SavingsTransferCalculations>
    {
        #region Fields

        private readonly Services.IApiDataService _ApiDataService;
        private decimal _Amount;
        private decimal _InterestAmount;
        /// <summary>
        /// The retained interest is shown on the page but is not part of the transfer request.
        /// </summary>
        private decimal _RetainInterestAmount;
        private decimal _CommissionAmount;
        private string _Description;
        /// <summary>
        /// The four resulting balances are for display only; none of them goes into the transfer
        /// request.
        /// </summary>
        private decimal _FromNewCapitalBalance;
        private decimal _FromNewInterestBalance;
        private SavingsAccountItem _FromSavingSelected;
        private bool _IsInterestBalanceVisible;
        private bool _IsInterestEnabled;
        private bool _IsRetainInterestEnabled;
        private bool _IsComissionEnabled;
        private decimal _ToNewCapitalBalance;
        private decimal _ToNewInterestBalance;
        private SavingsAccountItem _ToSavingSelected;

        #endregion Fields

        #region Constructors

        public TransferSavingsAccountsConfirmationViewModel(
            Services.INavService navService,
            Services.IApiDataService apiDataService,
            Services.IAnalyticsService analyticsService,
            Acr.UserDialogs.IUserDialogs dialogs,
            DataBase.IPathService dbPathService,
            AppData data)
            : base(
                  navService,
                  analyticsService,
                  dialogs,
                  dbPathService,
                  data)
        {
            // Set through the property so PropertyChanged fires; nothing else in this class
            // changes it.
            IsInterestBalanceVisible = false;
            _ApiDataService = apiDataService;
            // Placeholder accounts with id 0 and an empty number keep bindings from reading null
            // before Init replaces them.
            _FromSavingSelected = new SavingsAccountItem() { SAV_SavingsAccountType_Id = 0, SavingsAccount_Number = "" };
            _ToSavingSelected = new SavingsAccountItem() { SAV_SavingsAccountType_Id = 0, SavingsAccount_Number = "" };
            SaveSavingTapCommand = new Command(async () => await SavingTapCommandAsync());
            CancelSavingTapCommand = new Command(async () => await CancelSavingTapCommandAsync());
        }

        #endregion Constructors

        #region Properties

        public Command SaveSavingTapCommand { get; set; }
        public Command CancelSavingTapCommand { get; set; }

        public SavingsAccountItem FromSavingSelected
        {
            get
            {
                return _FromSavingSelected;
            }

            set
            {
                _FromSavingSelected = value;
                OnPropertyChanged(nameof(FromSavingSelected));
            }
        }

        public SavingsAccountItem ToSavingSelected
        {
            get
            {
                return _ToSavingSelected;
            }

            set
            {
                _ToSavingSelected = value;
                OnPropertyChanged(nameof(ToSavingSelected));
            }
        }

        public string Description
        {
            get
            {
                return _Description;
            }

            set
            {
                _Description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        public decimal Amount
        {
            get
            {
                return _Amount;
            }

            set
            {
                _Amount = value;
                OnPropertyChanged(nameof(Amount));
            }
        }

        public decimal InterestAmount
        {
            get
            {
                return _InterestAmount;
            }

            set
            {
                _InterestAmount = value;
                OnPropertyChanged(nameof(InterestAmount));
            }
        }

        public decimal RetainInterestAmount
        {
            get
            {
                return _RetainInterestAmount;
            }

            set
            {
                _RetainInterestAmount = value;
                OnPropertyChanged(nameof(RetainInterestAmount));
            }
        }

        public decimal CommissionAmount
        {
            get
            {
                return _CommissionAmount;
            }

            set
            {
                _CommissionAmount = value;
                OnPropertyChanged(nameof(CommissionAmount));
            }
        }

        public decimal FromNewCapitalBalance
        {
            get
            {
                return _FromNewCapitalBalance;
            }

            set
            {
                _FromNewCapitalBalance = value;
                OnPropertyChanged(nameof(FromNewCapitalBalance));
            }
        }

        public decimal FromNewInterestBalance
        {
            get
            {
                return _FromNewInterestBalance;
            }

            set
            {
                _FromNewInterestBalance = value;
                OnPropertyChanged(nameof(FromNewInterestBalance));
            }
        }

        public decimal ToNewCapitalBalance
        {
            get
            {
                return _ToNewCapitalBalance;
            }

            set
            {
                _ToNewCapitalBalance = value;
                OnPropertyChanged(nameof(ToNewCapitalBalance));
            }
        }

        public decimal ToNewInterestBalance
        {
            get
            {
                return _ToNewInterestBalance;
            }

            set
            {
                _ToNewInterestBalance = value;
                OnPropertyChanged(nameof(ToNewInterestBalance));
            }
        }

        public bool IsInterestBalanceVisible
        {
            get
            {
                return _IsInterestBalanceVisible;
            }

            set
            {
                _IsInterestBalanceVisible = value;
                OnPropertyChanged(nameof(IsInterestBalanceVisible));
            }
        }

        /// <summary>
        /// These enable flags are copied from the calculations for binding only;
        /// SavingTapCommandAsync does not read them.
        /// </summary>
        public bool IsInterestEnabled
        {
            get
            {
                return _IsInterestEnabled;
            }

            set
            {
                _IsInterestEnabled = value;
                OnPropertyChanged(nameof(IsInterestEnabled));
            }
        }

        public bool IsRetainInterestEnabled
        {
            get
            {
                return _IsRetainInterestEnabled;
            }

            set
            {
                _IsRetainInterestEnabled = value;
                OnPropertyChanged(nameof(IsRetainInterestEnabled));
            }
        }

        public bool IsComissionEnabled
        {
            get
            {
                return _IsComissionEnabled;
            }

            set
            {
                _IsComissionEnabled = value;
                OnPropertyChanged(nameof(IsComissionEnabled));
            }
        }

        /// <summary>
        /// Set by Init(SavingsTransferCalculations); it supplies the optional confirmation title
        /// and message.
        /// </summary>
        public SavingAccountTypeItem SavingType { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Closes the modal without calling the service; IsBusy is not checked here.
        /// </summary>
        private async Task CancelSavingTapCommandAsync()
        {
            await NavService.GoBackModal();
        }

        private async Task SavingTapCommandAsync()
        {
            // Ignores repeat taps; every exit below, including cancelling the dialog, clears
            // IsBusy.
            if (IsBusy) return;

            IsBusy = true;

            //Título y mensaje por defecto
            string title = "Confirmación";
            string message = "¿Está seguro que desea realizar el traslado de fondos?";
            //Solo si aplica, se cambia el texto
            if (!string.IsNullOrWhiteSpace(SavingType.SavingsOnlineServiceDefinition_ConditionalCheck01CheckLabel))
                if (SavingType.SavingsOnlineServiceDefinition_ConditionalCheck02 == 1)
                {
                    // The alternative text is used only when the check-01 label is not blank and
                    // check 02 equals 1; otherwise the default title and message stay. Example: a
                    // blank check-01 label keeps the default text even when check 02 is 1.
                    title = SavingType.SavingsOnlineServiceDefinition_ConditionalCheck02Title;
                    message = SavingType.SavingsOnlineServiceDefinition_ConditionalCheck02CheckLabel;
                }

            if (!(await Dialogs.ConfirmAsync(new Acr.UserDialogs.ConfirmConfig()
            {
                CancelText = "Cancelar",
                Title = title,
                Message = message,
                OkText = "Confirmar"
            })))
            {
                // Declining the dialog clears the busy flag and returns without calling the
                // service.
                IsBusy = false;
                return;
            }

            BaseAppResponse response = null;

            try
            {
                using (Dialogs.Loading("Procesando Traslado...", null, null, true))
                {
                    AnalyticsService.TrackEvent("Procesando Traslado de ahorros", new System.Collections.Generic.Dictionary<string, string> { { "Method", "TransferSavingsAccountsConfirmationViewModel.SavingTapCommandAsync()" } });

                    // Math.Round with no mode uses banker's rounding to two places, so 10.125
                    // becomes 10.12 and 10.135 becomes 10.14. The request carries only the
                    // capital, commission and interest amounts, the two account ids and the
                    // description.
                    var request = new TransferAccountAppRequest()
                    {
                        CapitalAmount = Math.Round(Amount, 2),
                        CommisionAmount = Math.Round(CommissionAmount, 2),
                        FromSAV_SavingsAccount_Id = FromSavingSelected.SAV_SavingsAccount_Id,
                        InterestAmount = Math.Round(InterestAmount, 2),
                        Observations = Description,
                        ToSAV_SavingsAccount_Id = ToSavingSelected.SAV_SavingsAccount_Id
                    };
                    // Awaited inside the loading dialog's using block, so the dialog closes before
                    // any result message appears.
                    response = await _ApiDataService.TransferSavingsAccountAmount(request);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only tracked; response stays null, so the failure branch below
                // shows a message for a null SessionTag and leaves this page open for another try.
                AnalyticsService.TrackError(ex, new System.Collections.Generic.Dictionary<string, string> { { "Method", "TransferSavingsAccountsConfirmationViewModel.SavingTapCommandAsync()" } });
            }
            finally
            {
                IsBusy = false;
            }

            if (response != null && response.SessionTag.IsSuccessFull)
            {
                // On success, one modal is closed, the success message is shown, and then a second
                // modal is closed, so two modal levels are popped in that order.
                await NavService.GoBackModal();
                await ShowMessageAsync(response.SessionTag, true);
                await NavService.GoBackModal();
            }
            else
            {
                // On failure the page stays open with the same figures, so the user can confirm
                // again.
                await ShowMessageAsync(response?.SessionTag, false);
            }
        }

        /// <summary>
        /// Does nothing; the figures shown on this page come only from the calculations overload.
        /// </summary>
        public override async Task Init()
        {
        }

        /// <summary>
        /// Ingresa los datos correspondientes al traslado entre cuentas de ahorros a confirmar.
        /// </summary>
        public override async Task Init(SavingsTransferCalculations request)
        {
            // Some source names differ from their targets: TransferDetail feeds Description,
            // InterestAmountTransaction feeds InterestAmount, NewInterestBalance feeds
            // FromNewInterestBalance and RetainInterestBalance feeds RetainInterestAmount. Each
            // assignment raises PropertyChanged except SavingType, which is a plain auto-property.
            FromSavingSelected = request.FromSavingSelected;
            ToSavingSelected = request.ToSavingSelected;
            Description = request.TransferDetail;
            Amount = request.TransactionAmount;
            CommissionAmount = request.CommissionAmount;
            ToNewCapitalBalance = request.ToNewCapitalBalance;
            FromNewCapitalBalance = request.FromNewCapitalBalance;
            SavingType = request.SavingType;
            InterestAmount = request.InterestAmountTransaction;
            FromNewInterestBalance = request.NewInterestBalance;
            IsInterestEnabled = request.InterestEnabled;
            IsComissionEnabled = request.CommisionAmountEnabled;
            ToNewInterestBalance = request.ToNewInterestBalance;
            RetainInterestAmount = request.RetainInterestBalance;
            IsRetainInterestEnabled = request.RetainInterestEnabled;
        }

        #endregion Methods
    }
}
