/*
 * Runs a payment screen that pays either from a savings account or through a loan, with the mode
 * chosen by which of the view model's capital balance and maximum loan amount are positive. The
 * constructor reads those two amounts, shows the mode controls, preselects a mode through
 * setSavingmode or setLoanmode, formats account balances and subscribes to the view model's
 * from-account change event. That handler disables the process button and records account errors
 * according to the active mode. State lives in the view model reached through BindingContext, and
 * the constructor, handlers and mode setters report exceptions to App Center instead of throwing.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ebank.ViewModels;
using ebank.Views.Renderers;
using Xamarin.Essentials;
using Microsoft.AppCenter.Crashes;
using ebank.Helpers;
using ebank.Models.Base;
using ebank.Models.Transfers;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceMultiplePaymentFavoritePaymentPage : GradientContentPage
    {
        public ServiceMultiplePaymentFavoritePaymentPage() : base()
        {
            // InitializeComponent must run first because every x-prefixed control and radio button
            // used below is created by it.
            InitializeComponent();
            // Everything after InitializeComponent reads ViewModel, so a BindingContext of another
            // type makes ViewModel null; the resulting exception is reported by the catch and the
            // remaining setup is skipped.
            try
            {
                MyServiceMultiplePPaymentPage.PageTitle = L10nControls.GetText("TitleServiceMultiplePaymentFavoritePage.Title", "serviceMultiplePayment");
                // The handler is attached once here and never detached, so it fires for every
                // from-account selection made while this view model is the binding context.
                ViewModel.FromSavingSelectedItemChanged += ViewModel_FromSavingSelectedItemChanged;
                xProcessButton.Text = LangResx.SPAYMENT;
                xCancelButton.Text = LangResx.SCancel;
                xPayAmountEntry.Placeholder = LangResx.TransferAmountPlaceholder;

                // The mode row appears when at least one amount is positive, but the mode details
                // appear only when both are. For example, capital 500 and loan 0 shows the row and
                // hides the details, while 500 and 2000 shows both.
                xPayentModeSelection.IsVisible = (ViewModel.CapitalBalanceAmount > 0 || ViewModel.LoanMaximumAvailableAmount > 0);
                xPayentModeDefinitions.IsVisible = ViewModel.CapitalBalanceAmount > 0 && ViewModel.LoanMaximumAvailableAmount > 0;

                if (ViewModel != null)
                {
                    // A mode is preselected only when exactly one amount is positive. When both
                    // are positive, neither radio button is checked here and the user picks one;
                    // when both are zero, nothing is selected.
                    if (ViewModel.CapitalBalanceAmount > 0 && ViewModel.LoanMaximumAvailableAmount == 0)
                    {
                        rbtlSavings.IsChecked = true;
                        setSavingmode();
                    }
                    else if (ViewModel.CapitalBalanceAmount == 0 && ViewModel.LoanMaximumAvailableAmount > 0)
                    {
                        rbtlLoan.IsChecked = true;
                        setLoanmode();
                    }

                    // The null-conditional chain turns a missing user or account list into a null
                    // count, and the comparison with 0 is then false, so the loop is skipped.
                    if (ViewModel.CurrentUser?.Account_List?.Count > 0)
                    {
                        foreach (var saving in ViewModel.CurrentUser.Account_List)
                        {
                            // Accounts that are null or have a blank currency code keep their
                            // existing balance text rather than being reformatted.
                            if (!string.IsNullOrWhiteSpace(saving?.Currency_Code))
                            {
                                saving.SavingsAccount_Balance = CurrencyUtils.FormatCurrencyItem(saving.SavingsAccount_Balance_Value, saving?.Currency_Code);
                            }
                        }
                    }

                    // In savings mode the loan type label shows a localized credit title;
                    // otherwise it copies the selected loan type's name, which throws if no loan
                    // type is selected, and that exception is caught below.
                    if (ViewModel.IsSavChecked)
                    {
                        ViewModel.LOANTypeName = L10nControls.GetText("S0090_003_003.CreditmodeTitle.Name", "Credit");
                    }
                    else
                    {
                        ViewModel.LOANTypeName = ViewModel.LoanTypeSelected.TypeName;
                    }
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        /// <summary>
        /// Resolves on each access, so it follows BindingContext changes and gives null when the
        /// context is not this view model type.
        /// </summary>
        private ServiceMultiplePaymentFavoritePaymentViewModel ViewModel => BindingContext as ServiceMultiplePaymentFavoritePaymentViewModel;

        /// <summary>
        /// Refers to the page itself; the title and nav bar calls go through it.
        /// </summary>
        private ServiceMultiplePaymentFavoritePaymentPage MyServiceMultiplePPaymentPage => this;

        /// <summary>
        /// Wraps the page's Title, so setting it changes the text shown in the navigation bar.
        /// </summary>
        public string PageTitle
        {
            get { return Title; }
            set { Title = value; }
        }

        public void SetDarkNavBar()
        {
            // Has no effect unless the page is hosted directly in a NavigationPage; inside a
            // tabbed or flyout parent the bar colours stay as they are.
            if (Parent is NavigationPage navigationPage)
            {
                navigationPage.BarBackgroundColor = Color.Black;
                navigationPage.BarTextColor = Color.White;
            }
        }

        public void SetDefaultNavBar()
        {
            if (Parent is NavigationPage navigationPage)
            {
                navigationPage.BarBackgroundColor = Color.Default;
                navigationPage.BarTextColor = Color.Default;
            }
        }

        /// <summary>
        /// Reapplies the bar colours on every appearance, so a change to the appearance setting
        /// takes effect the next time the page is shown.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                // The setting defaults to false, so a device that never stored it gets the default
                // bar.
                bool isDarkMode = Preferences.Get(EbankController.AppearanceModeActivationKey, false);
                if (isDarkMode)
                {
                    this.MyServiceMultiplePPaymentPage.SetDarkNavBar();
                }
                else
                {
                    this.MyServiceMultiplePPaymentPage.SetDefaultNavBar();
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
            // This runs outside the try, so the base appearance logic runs even if reading the
            // setting or restyling the bar fails.
            base.OnAppearing();
        }

        /// <summary>
        /// Runs when the view model reports a new from-account. This method can only disable the
        /// process button; setSavingmode is the place in this page that enables it again.
        /// </summary>
        private void ViewModel_FromSavingSelectedItemChanged(object sender, SavingsAccountItem e)
        {
            try
            {
                IBaseAccount selectedAccount = e;
                if (selectedAccount != null)
                {
                    // With no capital balance and no loan amount, neither mode can pay, so the
                    // button is disabled whatever account was chosen.
                    if (ViewModel.CapitalBalanceAmount == 0 && ViewModel.LoanMaximumAvailableAmount == 0)
                    {
                        xProcessButton.IsEnabled = false;
                        xProcessButton.BackgroundColor = (Color)Application.Current.Resources["secondaryColor"];
                        xProcessButton.TextColor = (Color)Application.Current.Resources["secondaryTextColor"];
                    }
                    else if (ViewModel.IsSavChecked)
                    {
                        // In savings mode a positive capital balance disables the button here, so
                        // a newly chosen account must pass validation again before setSavingmode
                        // can enable it.
                        if (ViewModel.CapitalBalanceAmount > 0)
                        {
                            xProcessButton.IsEnabled = false;
                            xProcessButton.BackgroundColor = (Color)Application.Current.Resources["secondaryColor"];
                            xProcessButton.TextColor = (Color)Application.Current.Resources["secondaryTextColor"];
                        }

                        // Errors apply only to a debit-capable account whose profile id differs
                        // from the customer's own. Profile ids 1 and 13 get one message, while 2,
                        // 9, 15 and 18 get another, and any other id leaves the account valid.
                        if ((selectedAccount.ProfileId != ViewModel.CurrentCustomer.User_ProfileId) && CurrencyUtils.GetTransferStatus(selectedAccount.AccountTransferStatus) == AccountTransferStatus.CanDebit)
                        {
                            switch (selectedAccount.ProfileId)
                            {
                                case 1:
                                case 13:
                                    ViewModel.FromSelectedAccountID.Errors = new System.Collections.Generic.List<string> { L10nControls.GetText("S0090_003_003.AddFavPMissingFromAccountAddErrorMessage.Message", "per_acc") };
                                    ViewModel.FromSelectedAccountID.IsValid = false;
                                    // Besides flagging the account, this clears the loan flag, so
                                    // the rejected selection does not leave the loan mode active.
                                    ViewModel.IsLoanChecked = false;
                                    break;
                                case 2:
                                case 9:
                                case 15:
                                case 18:
                                    ViewModel.FromSelectedAccountID.Errors = new System.Collections.Generic.List<string> { L10nControls.GetText("S0090_003_003.AddFavPMissingFromAccountAddErrorMessage2.Message", "pre_acc") };
                                    ViewModel.FromSelectedAccountID.IsValid = false;
                                    ViewModel.IsLoanChecked = false;
                                    break;
                            }
                        }
                    }
                    else if (ViewModel.IsLoanChecked)
                    {
                        if (ViewModel.LoanMaximumAvailableAmount > 0)
                        {
                            xProcessButton.IsEnabled = false;
                            xProcessButton.BackgroundColor = (Color)Application.Current.Resources["secondaryColor"];
                            xProcessButton.TextColor = (Color)Application.Current.Resources["secondaryTextColor"];
                        }

                        // The loan branch uses the reverse test from savings mode: it flags the
                        // account when it belongs to the customer's own profile or cannot be
                        // debited. Only profile ids 2, 9, 15 and 18 are flagged, and other ids
                        // pass.
                        if ((selectedAccount.ProfileId == ViewModel.CurrentCustomer.User_ProfileId) || CurrencyUtils.GetTransferStatus(selectedAccount.AccountTransferStatus) != AccountTransferStatus.CanDebit)
                        {
                            switch (selectedAccount.ProfileId)
                            {
                                case 2:
                                case 9:
                                case 15:
                                case 18:
                                    ViewModel.FromSelectedAccountID.Errors = new System.Collections.Generic.List<string> { L10nControls.GetText("S0090_003_003.AddFavPMissingFromAccountAddErrorMessage.Message", "per_acc") };
                                    ViewModel.FromSelectedAccountID.IsValid = false;
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // A cleared selection (null account) always disables the process button and
                    // applies the secondary colours.
                    xProcessButton.IsEnabled = false;
                    xProcessButton.BackgroundColor = (Color)Application.Current.Resources["secondaryColor"];
                    xProcessButton.TextColor = (Color)Application.Current.Resources["secondaryTextColor"];
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Switches the view model into loan mode. It sets no loan flag itself; the constructor
        /// checks the loan radio button before calling it.
        /// </summary>
        private void setLoanmode()
        {
            try
            {
                // A LoanHeightRequest of 100 gives the loan amount block room, and setSavingmode
                // collapses it by setting 0.
                ViewModel.LoanHeightRequest = 100;
                ViewModel.IsSavChecked = false;
                // The numeric value and the display text are both copied from the user's credit
                // account, so later code can use either without recomputing one from the other.
                ViewModel.LoanMaximumAvailableAmount_Value = ViewModel.CurrentUser.CreditsAccount_MaxAmount_Value;
                ViewModel.LoanMaximumAvailableAmount = ViewModel.CurrentUser.CreditsAccount_MaxAmount;
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }
        /// <summary>
        /// Switches the view model into savings mode and clears the loan flag, so the two mode
        /// flags are not both true afterwards.
        /// </summary>
        private void setSavingmode()
        {
            try
            {
                ViewModel.LoanHeightRequest = 0;
                ViewModel.IsSavChecked = true;
                ViewModel.IsLoanChecked = false;
                // The button is enabled only when the from-account already passes validation. The
                // loan term is also marked valid here, so a term error left from loan mode does
                // not block a savings payment.
                if (ViewModel.FromSelectedAccountID.IsValid)
                {
                    ViewModel.LoanTermPeriodicity.IsValid = true;
                    xProcessButton.IsEnabled = true;
                    xProcessButton.BackgroundColor = (Color)Application.Current.Resources["accentColor"];
                    xProcessButton.TextColor = (Color)Application.Current.Resources["primaryTextColor"];
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Builds the amount entry, mode radio buttons and mode details in code and assigns them to
        /// the same fields the rest of the page uses. Every binding is by property name and
        /// resolves against the page's view model through the inherited BindingContext.
        /// </summary>
        private View CreatePaymentModeLayout()
        {
            xPayAmountEntry = new Entry { Keyboard = Keyboard.Numeric };
            xPayAmountEntry.SetBinding(Entry.TextProperty, "Amount.Value", BindingMode.TwoWay);

            var amountLayout = new StackLayout { Children = { xPayAmountEntry } };
            // The amount entry is shown only while HasPendingVouchers is true.
            amountLayout.SetBinding(IsVisibleProperty, "HasPendingVouchers");

            // Both radio buttons share the PaymentMode group, so checking one unchecks the other.
            // Their two-way bindings write that change back to IsSavChecked and IsLoanChecked.
            rbtlSavings = new RadioButton { GroupName = "PaymentMode" };
            rbtlSavings.SetBinding(RadioButton.IsCheckedProperty, "IsSavChecked", BindingMode.TwoWay);

            rbtlLoan = new RadioButton { GroupName = "PaymentMode" };
            rbtlLoan.SetBinding(RadioButton.IsCheckedProperty, "IsLoanChecked", BindingMode.TwoWay);

            xPayentModeSelection = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { rbtlSavings, rbtlLoan }
            };

            var fromAccountLabel = new Label();
            fromAccountLabel.SetBinding(Label.TextProperty, "FromSavingSelected.SavingsAccount_Number");

            var fromAccountTap = new TapGestureRecognizer();
            fromAccountTap.SetBinding(TapGestureRecognizer.CommandProperty, "FromSavingSelectionCommand");

            var fromAccountLayout = new StackLayout { Children = { fromAccountLabel } };
            fromAccountLayout.GestureRecognizers.Add(fromAccountTap);

            var fromAccountErrors = new StackLayout();
            // The template binds each label to the whole item ("."), so each string in the Errors
            // list is shown as its own red label. An empty list shows nothing.
            BindableLayout.SetItemTemplate(fromAccountErrors, new DataTemplate(() =>
            {
                var errorLabel = new Label { TextColor = Color.Red };
                errorLabel.SetBinding(Label.TextProperty, ".");
                return errorLabel;
            }));
            fromAccountErrors.SetBinding(BindableLayout.ItemsSourceProperty, "FromSelectedAccountID.Errors");

            var savingsAccountLayout = new StackLayout { Children = { fromAccountLayout, fromAccountErrors } };
            // The from-account picker and capital balance show only in savings mode, while the
            // loan blocks further down are tied to IsLoanChecked.
            savingsAccountLayout.SetBinding(IsVisibleProperty, "IsSavChecked");

            txtOldAmount = new Entry { IsReadOnly = true };
            txtOldAmount.SetBinding(Entry.TextProperty, "CapitalBalanceAmount");

            var capitalLayout = new StackLayout { Children = { txtOldAmount } };
            capitalLayout.SetBinding(IsVisibleProperty, "IsSavChecked");

            var loanTypeLabel = new Label();
            loanTypeLabel.SetBinding(Label.TextProperty, "LOANTypeName");
            loanTypeLabel.SetBinding(IsVisibleProperty, "IsLoanChecked");

            txtOldAmount1 = new Entry { IsReadOnly = true };
            txtOldAmount1.SetBinding(Entry.TextProperty, "LoanMaximumAvailableAmount");

            var loanAmountLayout = new StackLayout { Children = { txtOldAmount1 } };
            loanAmountLayout.SetBinding(IsVisibleProperty, "IsLoanChecked");
            // The height binding lets setLoanmode and setSavingmode resize this block through
            // LoanHeightRequest, in addition to hiding it with IsLoanChecked.
            loanAmountLayout.SetBinding(HeightRequestProperty, "LoanHeightRequest");

            var termLabel = new Label();
            termLabel.SetBinding(Label.TextProperty, "TermPeriodicityLabel");

            var termEntry = new Entry { Keyboard = Keyboard.Numeric };
            termEntry.SetBinding(Entry.TextProperty, "LoanTermPeriodicity.Value", BindingMode.TwoWay);
            // Pressing return in the term entry runs ValidateTermCommand, whose result appears
            // through the LoanTermPeriodicity.Errors list bound just below.
            termEntry.SetBinding(Entry.ReturnCommandProperty, "ValidateTermCommand");

            var termErrors = new StackLayout();
            BindableLayout.SetItemTemplate(termErrors, new DataTemplate(() =>
            {
                var errorLabel = new Label { TextColor = Color.Red };
                errorLabel.SetBinding(Label.TextProperty, ".");
                return errorLabel;
            }));
            termErrors.SetBinding(BindableLayout.ItemsSourceProperty, "LoanTermPeriodicity.Errors");

            var termLayout = new StackLayout { Children = { termLabel, termEntry, termErrors } };
            termLayout.SetBinding(IsVisibleProperty, "IsLoanChecked");

            var totalChargesLabel = new Label();
            totalChargesLabel.SetBinding(Label.TextProperty, "TotalCharges");
            totalChargesLabel.SetBinding(IsVisibleProperty, "IsLoanChecked");

            var paymentPeriodicityLabel = new Label();
            paymentPeriodicityLabel.SetBinding(Label.TextProperty, "LoanPaymentPeriodicity");
            paymentPeriodicityLabel.SetBinding(IsVisibleProperty, "IsLoanChecked");

            var calculateButton = new Button();
            calculateButton.SetBinding(IsVisibleProperty, "IsLoanChecked");
            // The calculate button is visible only in loan mode and runs
            // CalculateLoanMonthlyPaymentCommand on the view model.
            calculateButton.SetBinding(Button.CommandProperty, "CalculateLoanMonthlyPaymentCommand");

            xPayentModeDefinitions = new StackLayout
            {
                Children =
                {
                    savingsAccountLayout,
                    capitalLayout,
                    loanTypeLabel,
                    loanAmountLayout,
                    termLayout,
                    totalChargesLabel,
                    paymentPeriodicityLabel,
                    calculateButton
                }
            };

            // The root stacks the amount entry, the mode selector and the mode details in that
            // order; the constructor's visibility rules act on the last two.
            return new StackLayout
            {
                Children = { amountLayout, xPayentModeSelection, xPayentModeDefinitions }
            };
        }
    }
}
