/*
 * Builds this page's visual tree from its XAML, then stores the named controls in fields so the
 * rest of the class can reach the loan type, amount, term, refund and payment mode inputs.
 */
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoanaApplicationRequestPage : Renderers.GradientContentPage {
        /// <summary>
        /// The XAML must load first, because each FindByName call searches the name scope that
        /// LoadFromXaml sets up.
        /// </summary>
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml<global::ebank.Views.LoanaApplicationRequestPage>(this,typeof(global::ebank.Views.LoanaApplicationRequestPage));
            // Each name string must match an x:Name in the page's XAML, and the type argument must
            // fit that element.
            xLoanTypeEntry = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this,"xLoanTypeEntry");
            xMoneyFormatEntry = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this,"xMoneyFormatEntry");
            xSecondMoneyFormatEntry = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this,"xSecondMoneyFormatEntry");
            // Unlike the neighbouring entries, this control is looked up as a Switch.
            sTermOrQuota = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Switch>(this,"sTermOrQuota");
            xTermPeriodicityEntry = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this,"xTermPeriodicityEntry");
            xSecondTermPeriodicityEntry = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this,"xSecondTermPeriodicityEntry");
            xLoanRefundButton = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>(this,"xLoanRefundButton");
            xPaymentModePicker = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>(this,"xPaymentModePicker");
        }
    }
}
