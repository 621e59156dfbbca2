/*
 * Gathers how a looked-up gift card should be redeemed and submits the redemption. Init receives
 * the card, loads banking accounts and payment modes the first time, and prefills a description.
 * The user then chooses whether to process a withdrawal, a payment mode and, for some modes, a
 * banking account picked in a modal that replies through MessagingCenter. Property setters keep
 * the selected items and their validatable IDs in step, and RedeemTapCommand checks them before
 * sending the request. Every API call shares the base IsBusy flag, so a call started while another
 * holds it returns without doing anything.
 */
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Helpers.Validations;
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
using Xamarin.Forms;

namespace ebank.ViewModels
{
    /// <summary>
    /// The type argument fixes the parameter type of the Init(GiftCard) override below.
    /// </summary>
    public class RedeemGiftCardViewModel : BaseViewModel<GiftCard>
    {
        private readonly IApiDataService _ApiDataService;
        private ValidatableObject<decimal> _Amount;
        private List<BankingAccountItem> _BankingAccounts;
        private BankingAccountItem _BankingAccountSelected;
        private ValidatableObject<string> _Description;
        private ValidatableObject<int?> _FromSelectedAccountID;
        private bool _IsBankingAccountSectionVisible;
        private bool _IsButtonEnabled;
        private ObservableCollection<PaymentModeItem> _PaymentModeList;
        private PaymentModeItem _PaymentModeSelected;
        private ValidatableObject<int> _PaymentModeSelectedID;
        private ValidatableObject<long?> _SelectedBankingAccountID;
        private GiftCard _GiftCardInfo;
        private bool _AllowDisbustment;
        /// <summary>
        /// Whether the redemption also processes a withdrawal; when false the payment mode and
        /// account checks pass without running, and the request sends 0.
        /// </summary>
        private bool _WithdrawalProcessing;

        public ICommand RedeemTapCommand { get; set; }
        public ICommand CancelTapCommand { get; set; }
        public Command SaveSavingTapCommand { get; set; }
        public Command CancelSavingTapCommand { get; set; }
        public Command ValidateDescriptionCommand { get; set; }
        public Command ValidateAmountCommand { get; set; }
        public Command ValidateFromSelectedAccountCommand { get; set; }
        public Command BankingAccountSelectionCommand { get; set; }
        public Command ValidateSelectedPaymentModeCommand { get; set; }

        public RedeemGiftCardViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            // The button stays disabled until Init has finished its first load of accounts and
            // payment modes.
            IsButtonEnabled = false;

            _ApiDataService = apiDataService;

            // Backing fields are set directly because the property setters write into validatable
            // IDs that AddValidations has not created yet; calling them here would throw. These
            // placeholders with ID 0 mean no selection.
            _PaymentModeSelected = new PaymentModeItem()
            {
                DATA_PaymentMode_Id = 0,
                PaymentMode_Name = "SELECCIONE FORMA DE PAGO"
            };

            _BankingAccountSelected = new BankingAccountItem()
            {
                PERS_BankingAccount_ID = 0,
                BankingAccount_CustomerDisplayAccount = "SELECCIONE CUENTA BANCARIA"
            };

            // Starting empty matters: Init treats an empty payment mode list as the sign that
            // nothing has been loaded.
            _PaymentModeList = new ObservableCollection<PaymentModeItem>();


            RedeemTapCommand = new Command(async () => await RedeemTapCommandAsync());
            CancelTapCommand = new Command(async () => await CancelTapCommandAsync());
            _BankingAccounts = new List<BankingAccountItem>();
            ValidateDescriptionCommand = new Command(async () => await ValidateDescriptionCommandAction());
            ValidateSelectedPaymentModeCommand = new Command(async () => await ValidateSelectedPaymentModeCommandAction());
            IsBankingAccountSectionVisible = false;
            BankingAccountSelectionCommand = new Command(async () => await BankingAccountSelectionCommandAction());
            // Must run before any use of the PaymentModeSelected, BankingAccountSelected or
            // WithdrawalProcessing setters, which dereference the objects it creates.
            AddValidations();
        }

        public GiftCard GiftCardInfo
        {
            get
            {
                return _GiftCardInfo;
            }
            set
            {
                _GiftCardInfo = value;
                OnPropertyChanged(nameof(GiftCardInfo));
            }
        }

        public List<BankingAccountItem> BankingAccounts
        {
            get { return _BankingAccounts; }
            set
            {
                _BankingAccounts = value;
                OnPropertyChanged(nameof(BankingAccounts));
            }
        }

        /// <summary>
        /// LoadPaymentModes replaces the whole collection, so this notification is what tells the
        /// picker to rebind.
        /// </summary>
        public ObservableCollection<PaymentModeItem> PaymentModeList
        {
            get { return _PaymentModeList; }
            set
            {
                _PaymentModeList = value;
                OnPropertyChanged(nameof(PaymentModeList));
            }
        }

        public bool IsBankingAccountSectionVisible
        {
            get { return _IsBankingAccountSectionVisible; }
            set
            {
                _IsBankingAccountSectionVisible = value;

                OnPropertyChanged(nameof(IsBankingAccountSectionVisible));
            }
        }

        public BankingAccountItem BankingAccountSelected
        {
            get { return _BankingAccountSelected; }
            set
            {
                _BankingAccountSelected = value;
                // Maps the picked item onto the validated ID: the placeholder with ID 0 becomes
                // null so the required-account rule rejects it, a real account copies its ID, and
                // null leaves the ID untouched. For example, picking account 42 sets
                // SelectedBankingAccountID.Value to 42.
                if (_BankingAccountSelected != null)
                    if (_BankingAccountSelected.PERS_BankingAccount_ID != 0)
                    {
                        SelectedBankingAccountID.Value = _BankingAccountSelected.PERS_BankingAccount_ID;
                    }
                    else
                    {
                        SelectedBankingAccountID.Value = null;
                    }

                OnPropertyChanged(nameof(BankingAccountSelected));
            }
        }

        public bool AllowDisbustment
        {
            get
            {
                // True unless the card's redeem mode is "SAV"; set once per card in Init.
                return _AllowDisbustment;
            }
            set
            {
                _AllowDisbustment = value;
                OnPropertyChanged(nameof(AllowDisbustment));
            }
        }

        public PaymentModeItem PaymentModeSelected
        {
            get { return _PaymentModeSelected; }
            set
            {
                _PaymentModeSelected = value;

                // A null value, as set when withdrawal processing is turned off, only stores null
                // and notifies; the ID and section visibility are left alone.
                if (value != null)
                {
                    // DATA_PaymentMode_Id must hold a value, since reading Value from an empty
                    // nullable throws. Every mode change then resets the account to the
                    // placeholder, whose setter clears SelectedBankingAccountID to null, so an
                    // account chosen under an earlier mode is not carried over.
                    _PaymentModeSelectedID.Value = value.DATA_PaymentMode_Id.Value;
                    BankingAccountSelected = new BankingAccountItem()
                    {
                        PERS_BankingAccount_ID = 0,
                        BankingAccount_CustomerDisplayAccount = "SELECCIONE CUENTA BANCARIA"
                    };

                    // Only the short names "TRF" and "TTR" show the banking account section; any
                    // other value, including the placeholder's unset one, hides it.
                    switch (value.PaymentMode_ShortName)
                    {
                        case "TRF":
                            IsBankingAccountSectionVisible = true;
                            break;
                        
                        case "TTR":
                            IsBankingAccountSectionVisible = true;
                            break;

                        default:
                            IsBankingAccountSectionVisible = false;
                            break;
                    }
                }

                OnPropertyChanged(nameof(PaymentModeSelected));
            }
        }

        public bool WithdrawalProcessing
        {
            get { return _WithdrawalProcessing; }
            set
            {
                // Turning it off clears all payment choices before the new value is stored: both
                // IDs go to 0, the selected items to null and the account section is hidden.
                // Turning it on only stores the value and notifies.
                if (!value)
                {
                    SelectedBankingAccountID.Value = 0;
                    PaymentModeSelectedID.Value = 0;
                    PaymentModeSelected = null;
                    BankingAccountSelected = null;
                    IsBankingAccountSectionVisible = false;
                }

                _WithdrawalProcessing = value;
                OnPropertyChanged(nameof(WithdrawalProcessing));
            }
        }

        public ValidatableObject<string> Description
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

        public bool IsButtonEnabled
        {
            get { return _IsButtonEnabled; }
            set
            {
                _IsButtonEnabled = value;
                OnPropertyChanged(nameof(IsButtonEnabled));
            }
        }

        public ValidatableObject<decimal> Amount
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

        public ValidatableObject<int?> FromSelectedAccountID
        {
            get
            {
                return _FromSelectedAccountID;
            }
            set
            {
                _FromSelectedAccountID = value;
                OnPropertyChanged(nameof(FromSelectedAccountID));
            }
        }

        public ValidatableObject<long?> SelectedBankingAccountID
        {
            get { return _SelectedBankingAccountID; }
            set
            {
                _SelectedBankingAccountID = value;
                OnPropertyChanged(nameof(SelectedBankingAccountID));
            }
        }

        public ValidatableObject<int> PaymentModeSelectedID
        {
            get { return _PaymentModeSelectedID; }
            set
            {
                _PaymentModeSelectedID = value;
                OnPropertyChanged(nameof(PaymentModeSelectedID));
            }
        }

        async Task BankingAccountSelectionCommandAction()
        {
            // Returning here happens before subscribing, so a busy screen neither subscribes nor
            // opens the modal.
            if (IsBusy) return;

            #region [  Subscripciones MessagingCenter  ]
            // One-shot subscription registered before the modal opens so its reply is caught; the
            // handler sets the chosen account and unsubscribes, so further messages are ignored
            // until this command runs again.
            MessagingCenter.Subscribe<RedeemGiftCardViewModel, BankingAccountItem>(this, "BankingAccountSelection", async (sender, obj) =>
            {
                BankingAccountSelected = obj;
                MessagingCenter.Unsubscribe<RedeemGiftCardViewModel, BankingAccountItem>(this, "BankingAccountSelection");
            });
            #endregion

            // The account list is reloaded each time the picker opens; after a failed load the
            // modal gets whatever list was loaded before.
            await LoadBankingAccounts();

            // The modal gets its own copy of the list, so changes it makes to Items do not reach
            // BankingAccounts.
            var data = new BankingAccountSelectionBase()
            {
                Items = new List<BankingAccountItem>(BankingAccounts),
                ProcessType = BankingAccountModalSelectionType.GiftCardRedeem
            };

            await NavService.NavigateModalTo<BankingAccountSelectionViewModel, BankingAccountSelectionBase>(data);
        }

        async Task CancelTapCommandAsync()
        {
            // Two back steps leave both this screen and the page that navigated here, such as a
            // card reader screen.
            await NavService.GoBack();
            await NavService.GoBack();
        }

        async Task ValidateDescriptionCommandAction()
        {
            ValidateDescription();
        }

        async Task ValidateSelectedPaymentModeCommandAction()
        {
            ValidateSelectedPaymentMode();
        }

        bool ValidateSelectedPaymentMode()
        {
            // Passes without checking when no withdrawal is processed; otherwise the payment mode
            // ID's rule decides.
            return !WithdrawalProcessing || _PaymentModeSelectedID.Validate();
        }

        void AddValidations()
        {
            _PaymentModeSelectedID = new ValidatableObject<int>();
            // Each validatable object gets a single rule carrying the message shown when it fails.
            _PaymentModeSelectedID.Validations.Add(new IsNotSelectedRule<int>() { ValidationMessage = "Forma de Pago Requerida" });

            _Description = new ValidatableObject<string>();
            _Description.Validations.Add(new IsNotNullOrEmptyRule<string>() { ValidationMessage = "Descripción Requerida" });

            _SelectedBankingAccountID = new ValidatableObject<long?>();
            _SelectedBankingAccountID.Validations.Add(new IsNotNullOrEmptyRule<long?>() { ValidationMessage = "Cuenta Bancaria Requerida" });

        }



        bool ValidateDescription()
        {
            return _Description.Validate();
        }

        bool ValidateBankingAccount()
        {
            // Passes when no withdrawal is processed, when the payment mode check itself fails, or
            // when the mode's short name is not "TRF"; only a withdrawal with "TRF" needs an
            // account. For example, withdrawal on, mode "TRF" and the placeholder account, whose
            // ID is null, fails here. It reruns the payment mode check.
            return !WithdrawalProcessing || !ValidateSelectedPaymentMode() || (PaymentModeSelected.PaymentMode_ShortName != "TRF" || _SelectedBankingAccountID.Validate());
        }

        async Task RedeemTapCommandAsync()
        {
            if (IsBusy) return;

            IsBusy = true;

            // Each flag holds the negated check, so true means that check failed. All three run
            // before the test below rather than stopping at the first failure.
            var isSelectedPaymentModeValid = !ValidateSelectedPaymentMode();
            var isBankingAccountValid = !ValidateBankingAccount();
            var isDescriptionValid = !ValidateDescription();


            if (isSelectedPaymentModeValid || isBankingAccountValid || isDescriptionValid)
            {
                // This early return sits outside the try, so IsBusy has to be cleared by hand
                // here.
                IsBusy = false;
                return;
            }

            GiftCardRedeemAppResponse vclRed = null;

            try
            {
                #region [  Analytics  ]

                AnalyticsService.TrackEvent(
                    "Procesando Tarjeta de Regalo",
                    new Dictionary<string, string>()
                    {
                        { "Method",  "ViewModel.RedeemTapCommandAsync()"}
                    });
                #endregion
                using (Dialogs.Loading("Procesando Tarjeta...", null, null, true, null))
                {
                    // A null account ID is sent as 0 and the withdrawal flag as 1 or 0; the card
                    // is identified by its GiftCard_QR value.
                    var rqRed = new GiftCardRedeemAppRequest()
                    {
                        DATA_PaymentMode_Id = PaymentModeSelectedID?.Value,
                        GiftCardNumber = GiftCardInfo.GiftCard_QR,
                        Observations = _Description.Value,
                        PERS_BankingAccount_ID = SelectedBankingAccountID.Value ?? 0,
                        WithdrawalProcessing = (WithdrawalProcessing ? 1 : 0)
                    };
                    vclRed = await _ApiDataService.GiftCardRedeem(rqRed);
                }
                if (vclRed.SessionTag.IsSuccessFull)
                {
                    // The success text depends on the mode: without a withdrawal it points the
                    // user to the savings section. The two back steps then close this screen and
                    // the one that opened it.
                    if (WithdrawalProcessing)
                    {
                        await Dialogs.AlertAsync("Tarjeta redimida con éxito", null, null);
                    }
                    else
                    {
                        await Dialogs.AlertAsync("Tarjeta redimida con éxito. Puede consultarlo en la sección de Ahorros...", null, null);
                    }
                    await NavService.GoBack();
                    await NavService.GoBack();
                    return;
                }
                await ShowMessageAsync(vclRed?.SessionTag, false);
            }
            #region [  Exceptions  ]
            catch (Exception vclEx)
            {
                // Failures are only logged to analytics; no message is shown and the entered
                // values stay in place.
                AnalyticsService.TrackError(
                    vclEx,
                    new Dictionary<string, string>()
                    {
                        { "Method", "ViewModel.RedeemTapCommandAsync()" }
                    });
            }
            #endregion
            finally { IsBusy = false; }
        }

        public override async Task Init()
        {
        }

        async Task LoadBankingAccounts()
        {
            // Returns without loading while another call holds IsBusy, which is why Init awaits
            // each load in turn.
            if (IsBusy) return;

            IsBusy = true;

            BankingAccountAppResponse vclRes = null;
            try
            {
                #region [  Analytics  ]

                AnalyticsService.TrackEvent(
                    "Cargando Cuentas Bancarias",
                    new Dictionary<string, string>()
                    {
                        { "Method",  "ViewModel.LoadBankingAccounts()"}
                    });
                #endregion
                var rqBnk = new BankingAccountAppRequest
                {
                    DATA_CurrencyType_Id = 0
                };
                vclRes = await _ApiDataService.LoadBankingAccounts(rqBnk);

                // On a failed reply the earlier list stays; on success the list is replaced rather
                // than edited, so its setter notifies bindings.
                if (vclRes.SessionTag.IsSuccessFull)
                {
                    BankingAccounts = new List<BankingAccountItem>(vclRes.BankingAccountList);
                }
            }
            #region [  Exceptions  ]
            catch (Exception vclEx)
            {
                AnalyticsService.TrackError(
                    vclEx,
                    new Dictionary<string, string>()
                    {
                        { "Method", "ViewModel.LoadBankingAccounts()" }
                    });
            }
            #endregion
            finally { IsBusy = false; }

        }

        async Task LoadPaymentModes()
        {

            if (IsBusy) return;

            IsBusy = true;

            DataPaymentModeAppResponse vclDLL = null;
            try
            {
                // The current collection is emptied first, so after a failed reply or an exception
                // the list stays empty and the next Init loads again.
                _PaymentModeList.Clear();

                #region [  Analytics  ]

                AnalyticsService.TrackEvent(
                    "Cargando Formas de Pago",
                    new Dictionary<string, string>()
                    {
                        { "Method",  "ViewModel.LoadPaymentModes()"}
                    });
                #endregion

                var rqTyp = new DataPaymentModeAppRequest()
                {
                    Operation= "REFUND",
                    SystemShortName= "EBANK"
                };
                vclDLL = await _ApiDataService.LoadPaymentModes(rqTyp);

                if (vclDLL.SessionTag.IsSuccessFull)
                {
                    // Modes with short name "TTR" are dropped and a placeholder with ID 0 is put
                    // first so the picker opens on no selection. For example, a reply of three
                    // modes, one of them "TTR", gives three entries: the placeholder and the other
                    // two.
                    PaymentModeList = new ObservableCollection<PaymentModeItem>(vclDLL.PaymentModeList.Where(x => x.PaymentMode_ShortName != "TTR"));

                    PaymentModeList.Insert(0, new PaymentModeItem()
                    {
                        DATA_PaymentMode_Id = 0,
                        PaymentMode_Name = "SELECCIONE FORMA DE PAGO"
                    });
                }
            }
            #region [  Exceptions  ]
            catch (Exception vclEx)
            {
                AnalyticsService.TrackError(
                    vclEx,
                    new Dictionary<string, string>()
                    {
                        { "Method", "ViewModel.LoadPaymentModes()" }
                    });
            }
            #endregion
            finally { IsBusy = false; }
        }

        public override async Task Init(GiftCard parameter)
        {
            // Loading only happens while the payment mode list is empty. Accounts load first and
            // payment modes after, one at a time, because each load returns at once while the
            // other holds IsBusy.
            if (PaymentModeList.Count == 0)
            {
                if (_BankingAccounts.Count == 0)
                {
                    await LoadBankingAccounts();
                }
                
                await Task.WhenAll();

                await LoadPaymentModes();

                // Enabled even if a load failed, since both loads catch their own errors.
                IsButtonEnabled = true;
            }

            // The card must not be null, as its fields are read right below.
            GiftCardInfo = parameter;

            AllowDisbustment = GiftCardInfo.GiftCard_RedeemMode != "SAV";
            // Prefills the required description, e.g. number 123 and type name Regalo give
            // "Tarjeta 123 de tipo Regalo".
            Description.Value = $"Tarjeta {GiftCardInfo.GiftCard_Number} de tipo {GiftCardInfo.GiftCardType_Name}";

            // Any observation text on the card is shown in an alert after the screen is filled in.
            if (!string.IsNullOrEmpty(parameter.GiftCard_Obs))
            {
                await Dialogs.AlertAsync(parameter.GiftCard_Obs, null, null);
            }
        }
    }
}
