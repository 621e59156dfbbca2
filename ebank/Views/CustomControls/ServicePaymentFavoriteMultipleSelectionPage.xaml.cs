/*
 * Keeps a copy of the items selected in a multi-selection list and runs the view model's Init each
 * time the page appears. The view model is read from BindingContext.
 */
using ebank.Models.Base;
using ebank.ViewModels;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicePaymentFavoriteMultipleSelectionPage : Renderers.GradientContentPage
    {
        /// <summary>
        /// Mirrors the current selection; created in the constructor.
        /// </summary>
        List<ServicePaymentRecurringByCustomer> SelectedItem;
        public ServicePaymentFavoriteMultipleSelectionPage()
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            SelectedItem = new List<ServicePaymentRecurringByCustomer>();
        }
        /// <summary>
        /// Null if BindingContext is unset or another type, hence the check in OnAppearing.
        /// </summary>
        ServicePaymentFavoriteMultipleSelectionViewModel _vm => BindingContext as ServicePaymentFavoriteMultipleSelectionViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if(_vm!= null)
            {
                await _vm.Init();
            }
            
        }

        private void CollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var previousItem = e.PreviousSelection;
            var currentItem = e.CurrentSelection.OfType<ServicePaymentRecurringByCustomer>().ToList();

            // Replacing the whole copy keeps it equal to CurrentSelection; deselecting one of
            // three items leaves two.
            SelectedItem.Clear();
            SelectedItem.AddRange(currentItem);
        }

        private void Button_Clicked(object sender, System.EventArgs e)
        {
            var count = SelectedItem.Count;
        }
    }
}
