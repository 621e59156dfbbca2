/*
 * Code-behind for a Grid whose layout is defined in compiled XAML.
 */
using ebank.Models.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyListOfValueQuestion : Grid
    {
        public SurveyListOfValueQuestion()
        {
            // Builds the XAML content; named child elements exist only after this call.
            InitializeComponent();
        }

    }
}
