/*
 * Popup that displays an invoice string passed to its second constructor.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace ebank.Views.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupInvoicePage : PopupPage
    {
        public PopupInvoicePage()
        {
            InitializeComponent();
        }

        public PopupInvoicePage(string invoice)
            : this()
        {
            xInvoice.Text = invoice;
        }
    }
}
