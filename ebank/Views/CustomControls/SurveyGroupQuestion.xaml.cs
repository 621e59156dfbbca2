/*
 * A Grid-based custom control whose layout comes from its paired XAML, loaded at construction.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ebank;
using ebank.Controls;
using ebank.Models.Base;
using Xamarin.Essentials;
using FFImageLoading;
using FFImageLoading.Transformations;

namespace ebank.Views.CustomControls
{
    public partial class SurveyGroupQuestion : Grid
    {
        public SurveyGroupQuestion()
        {
            // Builds the XAML-declared children; any named elements stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
