/*
 * A reusable content view that shows or hides its arrow label through one bool property, which
 * reads and writes the label directly.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoanOperationItem : ContentView
    {
        public LoanOperationItem()
        {
            // This must run first, because it builds lblArrowSelection from the XAML, which
            // ShowArrowSelection reads and writes.
            InitializeComponent();
        }

        /// <summary>
        /// There is no backing field, so this always reports the label's current IsVisible.
        /// </summary>
        public bool ShowArrowSelection
        {
            get
            {
                return lblArrowSelection.IsVisible;
            }
            set
            {
                lblArrowSelection.IsVisible = value;
            }
        }
    }
}
