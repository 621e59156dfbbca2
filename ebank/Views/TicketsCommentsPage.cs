/*
 * Shows a ticket's comment thread: on appearing it initializes the bound view model, then scrolls
 * the message list to its last entry whenever the collection changes, and clears any selection so
 * rows don't stay highlighted.
 */
using System;
using ebank.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TicketsCommentsPage : ContentPage
    {
        public TicketsCommentsPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            Title = "Comentarios";
        }

        /// <summary>
        /// Null when BindingContext is unset or holds another type; OnAppearing checks for this
        /// before use.
        /// </summary>
        TicketsCommentsViewModel _vm => BindingContext as TicketsCommentsViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
            {
                await _vm.Init();
                // Subscribed only after Init completes, so changes made during Init don't trigger
                // scrolling.
                _vm.Transactions.CollectionChanged += (sender, e) =>
                {
                    // The last item is treated as newest and scrolled to the bottom of the list,
                    // with animation.
                    var item = _vm.Transactions[_vm.Transactions.Count - 1];
                    MessagesListView.ScrollTo(item, ScrollToPosition.End, true);
                };
            }
        }

        private void MyListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            MessagesListView.SelectedItem = null;
        }

        /// <summary>
        /// Clears the selection the same way as the selection handler.
        /// </summary>
        private void MyListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            MessagesListView.SelectedItem = null;
        }
    }
}
