/*
 * Code-behind for a XAML page that turns on the iOS safe area and, whenever the page appears,
 * awaits initialisation of its bound loan refund selection view model.
 */
#region Imports
using System;
using System.ComponentModel;
using ebank.Models.Base;
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
#endregion

namespace ebank.Views.CustomControls
{
    [DesignTimeVisible(false)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoanRefundSelectionPage 
    {
        /// <summary>
        /// Null when BindingContext is unset or holds another type.
        /// </summary>
        LoanRefundSelectionViewModel _vm => BindingContext as LoanRefundSelectionViewModel;
        #region Const


        #endregion

        #region Attributes


        #endregion

        #region Constructor

        public LoanRefundSelectionPage()
        {
            InitializeComponent();
            // Keeps iOS content clear of the status bar and notch.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }

        #endregion

        #region OverridedMethods

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not only the first; skipped when no matching view model is
            // bound.
            if(_vm != null)
                await _vm.Init();
        }
        #endregion

        #region Methods


        #endregion
    }
}
