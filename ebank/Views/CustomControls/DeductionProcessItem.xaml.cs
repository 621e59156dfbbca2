using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeductionProcessItem : ContentView
    {
        public DeductionProcessItem()
        {
            // Must run before ShowArrowSelection is used, since it creates lblArrowSelection.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets whether the arrow selection is visible or not.
        /// </summary>
        /// <value>Whether the arrow selection is shown.</value>
        public bool ShowArrowSelection
        {
            // The label holds this state itself; this is not a bindable property.
            get => lblArrowSelection.IsVisible;
            set => lblArrowSelection.IsVisible = value;
        }
    }
}
