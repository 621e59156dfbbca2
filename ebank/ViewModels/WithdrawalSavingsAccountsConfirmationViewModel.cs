/*
 * Backs a confirmation screen for withdrawing from a savings account. Init(request) copies the
 * account, payment mode, bank account, amounts and savings calculation chosen on the previous
 * screen into bindable properties. The save command asks the user to confirm, builds a withdrawal
 * request from those properties, sends it through the API service and reports the result. The
 * cancel command only closes the modal. IsBusy keeps a second save from starting while one is in
 * progress.
 */
using System;
using System.Threading.Tasks;
using ebank.Models.Base;
using Xamarin.Forms;
using ebank.Services;
using Acr.UserDialogs;
using ebank.DataBase;
using System.Collections.Generic;
using ebank.Models.Request;
using ebank.Models.Response;

namespace ebank.ViewModels
{
    public class WithdrawalSavingsAccountsConfirmationViewModel : BaseViewModel<SavingsWithdrawalCalculations>
    {
        /// <summary>
        /// Set only by Init(request) and raises no change notification; it must be set before the
        /// save command runs, because the confirmation text reads it without a null check.
        /// </summary>
        public SavingAccountTypeItem SavingType { get; set; }

        public Command SaveSavingTapCommand { get; set; }
        public Command CancelSavingTapCommand { get; set; }
        readonly IApiDataService _ApiDataService;

        /// <summary>
        /// Public backing fields: assigning them directly bypasses OnPropertyChanged, so bound
        /// views would not refresh.
        /// </summary>
        public BankingAccountItem _BankingAccountSelected;
        private CalculateSavingsAppResponse _calculateSavingsAppResponse;
        private SavingsAccountItem _FromSavingSelected;
        public PaymentModeItem _PaymentModeSelected;
        public bool _ShowBankingAccountSection;
        public decimal _TransactionAmount;
        public decimal _InterestAmount;
        private bool _IsInterestBalanceVisible;


        public SavingsAccountItem FromSavingSelected
        {
            get => _FromSavingSelected;
            set
            {
                this._FromSavingSelected = value;
                OnPropertyChanged(nameof(FromSavingSelected));
            }
        }

        public PaymentModeItem PaymentModeSelected
        {
            get => _PaymentModeSelected;
            set
            {
                this._PaymentModeSelected = value;
                OnPropertyChanged(nameof(PaymentModeSelected));
            }
        }

        public BankingAccountItem BankingAccountSelected
        {
            get => this._BankingAccountSelected;
            set
            {
                this._BankingAccountSelected = value;
                OnPropertyChanged(nameof(BankingAccountSelected));
            }
        }

        public decimal TransactionAmount
        {
            get => _TransactionAmount;
            set
            {
                this._TransactionAmount = value;
                OnPropertyChanged(nameof(TransactionAmount));
            }
        }

        public decimal InterestAmount
        {
            get => _InterestAmount;
            set
            {
                this._InterestAmount = value;
                OnPropertyChanged(nameof(InterestAmount));
            }
        }

        public bool ShowBankingAccountSection
        {
            get => _ShowBankingAccountSection;
            set
            {
                this._ShowBankingAccountSection = value;
                OnPropertyChanged(nameof(ShowBankingAccountSection));
            }
        }

        public bool IsInterestBalanceVisible { get => _IsInterestBalanceVisible; set { _IsInterestBalanceVisible = value; OnPropertyChanged(nameof(IsInterestBalanceVisible)); } }

        /// <summary>
        /// Carries the projected new capital balance and the optional SINPE transaction that the
        /// save command copies into the withdrawal request.
        /// </summary>
        public CalculateSavingsAppResponse calculateSavingsAppResponse
        {
            get => this._calculateSavingsAppResponse;
            set
            {
                this._calculateSavingsAppResponse = value;
                OnPropertyChanged(nameof(calculateSavingsAppResponse));
            }
        }
       /// <summary>
       /// A plain auto-property with no change notification; it is sent as typed in the withdrawal
       /// request.
       /// </summary>
       public string Observations { get; set; }


        public WithdrawalSavingsAccountsConfirmationViewModel(
            INavService navService,
            IApiDataService apiDataService,
            IAnalyticsService analyticsService,
            IUserDialogs dialogs,
            IPathService dbPathService,
            AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            this._ApiDataService = apiDataService;
            SaveSavingTapCommand = new Command(async () => await SavingTapCommandAsync());
            CancelSavingTapCommand = new Command(async () => await CancelSavingTapCommandAsync());
            // Placeholder objects give bindings non-null targets until Init(request) replaces
            // them.
            FromSavingSelected = new SavingsAccountItem();
            PaymentModeSelected = new PaymentModeItem();
            BankingAccountSelected = new BankingAccountItem();
            ShowBankingAccountSection = false;
            Observations = "";
            TransactionAmount = 0;
            calculateSavingsAppResponse = new CalculateSavingsAppResponse();
        }



        async Task CancelSavingTapCommandAsync()
        {
            await NavService.GoBackModal();
        }

        /// <summary>
        /// Runs a confirmation dialog, a guarded API call and then result navigation; IsBusy is
        /// cleared on every path that gets past the dialog.
        /// </summary>
        async Task SavingTapCommandAsync()
        {
            // Ignores taps while a previous save is still in progress.
            if (IsBusy)
                return;
            IsBusy = true;
            string title = "Confirmación";
            string message = "¿Está seguro que desea procesar el retiro?";

            // The default Spanish prompt is replaced by the saving type's own title and label only
            // when the label is non-blank and its flag equals 1.
            if (!string.IsNullOrWhiteSpace(SavingType.SavingsOnlineServiceDefinition_ConditionalCheck03CheckLabel) && SavingType.SavingsOnlineServiceDefinition_ConditionalCheck03 == 1)
            {
                title = SavingType.SavingsOnlineServiceDefinition_ConditionalCheck03Title;
                message = SavingType.SavingsOnlineServiceDefinition_ConditionalCheck03CheckLabel;
            }

            // Checked second, so for a SINPE payment mode (flag 1) with a non-blank label this
            // text wins even when the saving type's check also applied.
            if (PaymentModeSelected.IsTeledolarSinpePaymentMode == 1 && !string.IsNullOrWhiteSpace(FromSavingSelected.SavingsOnlineServiceDefinition_SinpeConditionalCheckLabel))
            {
                title = FromSavingSelected.SavingsOnlineServiceDefinition_SinpeConditionalCheckTitle;
                message = FromSavingSelected.SavingsOnlineServiceDefinition_SinpeConditionalCheckLabel;
            }

            var response = await Dialogs.ConfirmAsync(new ConfirmConfig
            {
                CancelText = "Cancelar",
                Title = title,
                Message = message,
                OkText = "Confirmar"
            });
            // If the user declines, IsBusy is cleared and no request is sent.
            if (!response)
            {
                IsBusy = false;
                return;
            }

            WithdrawalAccountAppResponse response1 = null;
            try
            {
                using (Dialogs.Loading("Procesando Retiro..."))
                {
                    AnalyticsService.TrackEvent("Realizando Retiro de Cuenta de Ahorros", new Dictionary<string, string> { { "Method", "WithdrawalSavingsAccountsConfirmationViewModel.SavingTapCommandAsync()" } });
                    TransactionResponse transaction = null;
                    // The SINPE transaction is passed only when every link of the chain is
                    // present; otherwise the request carries null.
                    if (_calculateSavingsAppResponse != null && _calculateSavingsAppResponse.SavingsAccountInfo != null &&
                        _calculateSavingsAppResponse.SavingsAccountInfo.TELEDOLAR_SinpeCalculations != null && _calculateSavingsAppResponse.SavingsAccountInfo.TELEDOLAR_SinpeCalculations.Transaction != null)
                        transaction = _calculateSavingsAppResponse.SavingsAccountInfo.TELEDOLAR_SinpeCalculations.Transaction;

                    // IsTermConditionChecked is sent as true because reaching this point requires
                    // that the user pressed Confirmar.
                    var request = new WithdrawalAccountAppRequest
                    {
                        CapitalAmount = TransactionAmount,
                        DATA_PaymentMode_Id = PaymentModeSelected.DATA_PaymentMode_Id,
                        FromSAV_SavingsAccount = _FromSavingSelected,
                        InterestAmount = InterestAmount,
                        IsTermConditionChecked = true,
                        NewSavingsAccount_CapitalBalance = _calculateSavingsAppResponse.NewSavingsAccount_CapitalBalanceP,
                        Observations = Observations,
                        PERS_BankingAccount_ID = BankingAccountSelected != null ? BankingAccountSelected.PERS_BankingAccount_ID : 0,
                        SavingsAccount_CapitalBalance = FromSavingSelected.SavingsAccount_CapitalBalance,
                        TeledolarSINPECalculation = transaction
                    };
                    // Runs inside the loading scope, so the progress dialog stays open until the
                    // API call returns or throws.
                    response1 = await _ApiDataService.WithdrawalSavingsAccountAmountV2(request);
                }
            }
            catch(Exception ex)
            {
                // On an exception the error is logged, response1 stays null, and control reaches
                // the failure branch below.
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "WithdrawalSavingsAccountsConfirmationViewModel.SavingTapCommandAsync()" } });
            }
            finally { IsBusy = false; }
            // Success requires a non-null SessionTag whose IsSuccessFull is true; any other
            // outcome, including an exception, takes the else branch.
            if (response1?.SessionTag != null && response1.SessionTag.IsSuccessFull)
            {
                // Navigates back once, shows the success message, then navigates back a second
                // time.
                await NavService.GoBackModal();
                await ShowMessageAsync(response1.SessionTag, true);
                await NavService.GoBackModal();
            }
            else
            {

                // Shows the failure message; SessionTag may be null here when the call threw or
                // returned nothing.
                await ShowMessageAsync(response1?.SessionTag);
            }
        }


        /// <summary>
        /// Does nothing; the screen's state comes only from Init(request).
        /// </summary>
        public override Task Init()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Contains no await, so all assignments complete before the returned task finishes.
        /// </summary>
        public override async Task Init(SavingsWithdrawalCalculations request)
        {
            FromSavingSelected = request.FromSavingSelected;
            PaymentModeSelected = request.PaymentModeSelected;
            BankingAccountSelected = request.BankingAccountSelected;
            // True only for a non-null account with a non-zero id; for example id 0 or a null
            // selection hides the section.
            ShowBankingAccountSection = BankingAccountSelected != null && BankingAccountSelected.PERS_BankingAccount_ID != 0;
            Observations = request.Observations;
            TransactionAmount = request.TransactionAmount;
            calculateSavingsAppResponse = request.calculateSavingsAppResponse;
            InterestAmount = request.InterestAmount;
            SavingType = request.SavingType;
            IsInterestBalanceVisible = request.IsInterestBalanceVisible;
        }
    }
}
