/*
 * Code-behind that loads this survey control's XAML layout when constructed.
 */
using Xamarin.Forms;

namespace ebank.Views.CustomControls
{
    public partial class SurveySingleChoiseQuestion
    {
        public SurveySingleChoiseQuestion()
        {
            // Builds the XAML-declared elements, so it must precede any use of them.
            InitializeComponent();
        }
    }
}
