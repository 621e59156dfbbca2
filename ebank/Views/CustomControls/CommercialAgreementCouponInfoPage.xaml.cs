/*
 * Popup page shown through Rg.Plugins.Popup; the code-behind only builds its XAML layout.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace ebank.Views.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommercialAgreementCouponInfoPage : PopupPage
    {
        public CommercialAgreementCouponInfoPage()
        {
            InitializeComponent();
        }
    }
}
