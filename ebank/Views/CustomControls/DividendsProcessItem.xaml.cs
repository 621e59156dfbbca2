/*
 * A XAML-defined view whose only code adds a flag that shows or hides its arrow label.
 */
using Xamarin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DividendsProcessItem : ContentView
    {
        public DividendsProcessItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds no value of its own; it reads and writes the label's visibility directly.
        /// </summary>
        public bool ShowArrowSelection
        {
            get => lblArrowSelection.IsVisible;
            set => lblArrowSelection.IsVisible = value;
        }
		
	}
}
