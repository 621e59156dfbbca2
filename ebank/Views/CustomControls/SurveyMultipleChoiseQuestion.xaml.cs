/*
 * Code-behind for a Grid custom control whose only logic loads its XAML layout.
 */
using ebank.Converters;
using ebank.Models.Base;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace ebank.Views.CustomControls
{
    public partial class SurveyMultipleChoiseQuestion : Grid
    {
        public SurveyMultipleChoiseQuestion()
        {
            // Builds the children declared in the paired XAML; without this call the grid stays
            // empty.
            InitializeComponent();
        }
    }
}
