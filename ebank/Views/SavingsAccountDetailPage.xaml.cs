/*
 * Code-behind for a savings account detail page: it builds the XAML, turns on the iOS safe area,
 * and each time the page appears it asks its bound view model to load.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using ebank.Models.Base;
using ebank.ViewModels;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SavingsAccountDetailPage : Renderers.GradientContentPage
    {
        public SavingsAccountDetailPage()
        {
            InitializeComponent();
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        /// <summary>
        /// Casts BindingContext on every read, so it yields null when no context is set or it is
        /// another type.
        /// </summary>
        SavingsAccountDetailViewModel _vm => this.BindingContext as SavingsAccountDetailViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
            {
                // Runs on every appearance, not only the first.
                await _vm.Init();
            }
        }
    }
}
